/*
 * Shared static state: the mod folder paths that SetupVariablesOnce fills, and modHashes.
 */
using LitJson;

namespace TAPI
{
    public static class Mods
    {
        public static string pathDirModsSources, pathDirModsUnsorted;
        public static JsonData modHashes;
    }
}
