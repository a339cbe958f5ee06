using System;
using GTA;
using System.Windows.Forms;

namespace velbeRa
{
	public class fuelPump
	{
		public fuelPump()
		{
		}
	}
	
	/* Name: fuelStation
	* Desc: stores data about a fuel-station
	*/
	public class fuelStation
	{
		private String sFname;
		
		private int iFprice;
		
		private Vector3 vFposition;
		private float fFradius;
		
		public fuelStation(Vector3 cPos, float cRad, int cPrice, String cName)
		{
			vFposition = cPos;
			fFradius = cRad;
			
			iFprice = cPrice;
			sFname = cName;
		}
		
		public int mPrice
		{
			get { return iFprice; }
			set { iFprice = value; }
		}
		
		public String mName
		{
			get { return sFname; }
			set { sFname = value; }
		}
		
		public Vector3 mPosition
		{
			get { return vFposition; }
			set { vFposition = value; }
		}
		
		public float mRadius
		{
			/* set should be off-limits */
			get { return fFradius; }
		}

		public bool isAtStation(Vector3 vFplayerPos)
		{
			/* returns true if player is at location, else returns false */
			if ( vFplayerPos.DistanceTo(vFposition) < fFradius )
				return true;
			else
				return false;
		}
	}
	
	public class carData
	{
		private Vehicle vCar;
		
		private float amt;	/* amt of fuel in tank*/
		
		private bool engineOn;
		private bool hazardLightsOn;
		private bool toggleLightsOn;
		private float engineHp;


		public carData(Vehicle car, float amt)
		{
			vCar = car;
			
			this.amt = amt;
		}
		
		public float Fuel
		{
			get { return amt; }
			set { amt = value; }
		}
		
		public bool useFuel(float amt)
		{
			if (this.amt > 0)
			{
				this.amt -= amt;
				return true;
			} else {
				return false;
			}
		}
		
		public Vehicle Car
		{
			get { return vCar; }
			set { vCar = value; }
		}

		/* Car Flags expose! */
		public bool hLights
		{
			get { return hazardLightsOn; }
			set { hazardLightsOn = value; }
		}

		public bool Engine
		{
			get { return engineOn; }
			set { engineOn = value; }
		}

		public float EngineHP
		{
			get { return engineHp; }
			set { engineHp = value; }
		}

		public bool headLights
		{
			get { return toggleLightsOn; }
			set { toggleLightsOn = value; }
		}
	}
	
	/* Name: carInfo
	* Desc: stores information about a car 
	* Attr: {String modelHash}, {String carName}, {float fuelDrain}, {int tankSize}
	*/
	public class carInfo
	{
		private String carName;
		private String modelHash;
		private float fuelDrain;
		private int tankSize;

		public carInfo(String name, String model, float fd, int ts)
		{
			carName = name;
			modelHash = model;
			fuelDrain = fd;
			tankSize = ts;
		}
		
		public String Name
		{
			get { return carName; }
		}
		
		public String Hash
		{
			get { return modelHash; }
		}
		
		public float Drain
		{
			get { return fuelDrain; }
		}
	 
		public int Tank
		{
			get { return tankSize; }
		}
	}
}
