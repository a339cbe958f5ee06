using System;

namespace velbeRa
{
	/* Name: IniFile
	* Desc: names the script's settings file; the settings themselves are read through Script.Settings
	*/
	public class IniFile
	{
		public String path;

		public IniFile(String iniPath)
		{
			path = iniPath;
		}
	}
}
