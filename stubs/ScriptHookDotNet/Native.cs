// Stand-in of the game's .NET script hook, not the real one: natives are not run, only printed.
namespace GTA.Native
{
    public static class Function
    {
        public static void Call(string name, params object[] arguments)
        {
            Game.Print("native", name + " " + string.Join(", ", arguments));
        }
    }
}
