/*
 * Sets the mods' source and unsorted folder paths, both under Mods in the save path, into Mods'
 * shared fields, and reports the tool's name and release.
 */
using FluentPath;
using Terraria;

namespace TAPI
{
    public static class API
    {
        public static void SetupVariablesOnce()
        {
            FPath mods = Main.SavePath.Combine("Mods");
            Mods.pathDirModsSources = (string)mods.Combine("Sources");
            Mods.pathDirModsUnsorted = (string)mods.Combine("Unsorted");
        }

        public static string MyName()
        {
            return "tAPI";
        }

        public static string MyVersion()
        {
            return "r14";
        }
    }
}
