using System;
using GTA;

namespace velbeRa
{
	/* Name: carStore
	* Desc: the saved state of a vehicle, as kept in carStore.xml
	*/
	public class carStore
	{
		public int ID;
		public String vehName;
		public int vehHash;
		public Vector3 pos;
		public Vector3 rot;
		public float engineDam;
		public float fuelLeft;
		public bool hazardsOn;
		public bool engRunning;
		public Vehicle veh;
	}
}
