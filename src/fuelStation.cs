using System;
using GTA;
using System.Windows.Forms;

namespace velbeRa
{
	/* Name: fuelPump
	* Desc: a pump of a fuel-station, with its fuel type and checkpoint
	*/
	public class fuelPump
	{
		public int ID;
		public int stationID;
		public String stationName;
		public Vector3 pos;
		public int fuelType;
		public Checkpoint c;

		public fuelPump()
		{
		}

		public bool isAtStation(Vector3 playerPos)
		{
			/* the pump reaches as far as its checkpoint's diameter */
			return playerPos.DistanceTo(pos) < c.Diameter;
		}
	}
	
	/* Name: fuelStation
	* Desc: stores data about a fuel-station
	*/
	public class fuelStation
	{
		private String sFname;
		
		private int iFprice;
		public int iFDprice;	/* diesel price */
		public int ID;
		public Blip b;
		
		public Vector3 vFposition;
		public float fFradius;
		
		public fuelStation()
		{
		}
		
		public fuelStation(Vector3 cPos, float cRad, int cPrice, int cDieselPrice, String cName)
		{
			vFposition = cPos;
			fFradius = cRad;
			
			iFprice = cPrice;
			iFDprice = cDieselPrice;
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
		public int fuelType;	/* 0 petrol, 1 diesel */

		public carInfo()
		{
		}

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
			set { carName = value; }
		}
		
		public String Hash
		{
			get { return modelHash; }
			set { modelHash = value; }
		}
		
		public float Drain
		{
			get { return fuelDrain; }
			set { fuelDrain = value; }
		}
	 
		public int Tank
		{
			get { return tankSize; }
			set { tankSize = value; }
		}
	}
}
