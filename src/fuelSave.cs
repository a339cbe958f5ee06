/*
 * Pairs a game vehicle with a fuel amount that useFuel draws down, and holds engine, hazard-light
 * and headlight flags plus an engine health value; nothing here touches the vehicle itself,
 * callers read and set these values.
 */
using GTA;
using GTA.Native;
using System.Windows.Forms;

namespace velbeRa
{
    public class fuelSave
    {
        GTA.Vehicle vCar;
        float amt;
        bool engineOn;
        bool hazardLightsOn;
        bool toggleLightsOn;
        float engineHp;

        public fuelSave(GTA.Vehicle car, float amt)
        {
            vCar = car;
            this.amt = amt;
        }

        public float Fuel { get { return amt; } set { amt = value; } }
        /// <summary>
        /// The parameter shadows the field, so this.amt is the stored fuel. Only a positive balance
        /// is checked, so 0.5 minus 2 leaves -1.5, and every later call returns false.
        /// </summary>
        public bool useFuel(float amt)
        {
            if (this.amt > 0) { this.amt -= amt; return true; }
            else { return false; }
        }

        public GTA.Vehicle Car { get { return vCar; } set { vCar = value; } }
        public bool hLights { get { return hazardLightsOn; } set { hazardLightsOn = value; } }
        public bool Engine { get { return engineOn; } set { engineOn = value; } }
        public float EngineHP { get { return engineHp; } set { engineHp = value; } }
        public bool headLights { get { return toggleLightsOn; } set { toggleLightsOn = value; } }
    }
}
