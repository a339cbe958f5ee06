using System;
using System.Drawing;

namespace velbeRa
{
	/* Name: Gauge
	* Desc: a gauge skin read from its gauge.xml: where each part is drawn, in screen units,
	* the needle pivots and scalings, and the multipliers that turn a reading into a needle angle
	*/
	public class Gauge
	{
		public string gPath;	/* textures folder, with a trailing slash */

		public RectangleF speedoBack;
		public RectangleF rpmBack;
		public RectangleF fuelBack;
		public RectangleF battWarn;
		public RectangleF hazardWarn;
		public RectangleF engStartDam;
		public RectangleF engDam;
		public RectangleF fuelWarn;

		public PointF speedoNeedle;
		public PointF rpmNeedle;
		public PointF fuelNeedle;
		public PointF speedoNeedleScaling;
		public PointF rpmNeedleScaling;
		public PointF fuelNeedleScaling;

		public float speedoMult;
		public float rpmMult;
		public float fuelMult;
	}
}
