// Stand-in for FluentPath's FPath (no registry here serves it): the members that tAPI's tools call, over System.IO.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace FluentPath
{
    public class FPath
    {
        readonly string path;

        public FPath(string path)
        {
            this.path = path;
        }

        public bool Exists
        {
            get { return File.Exists(path) || Directory.Exists(path); }
        }

        public string FileName
        {
            get { return Path.GetFileName(path); }
        }

        public IEnumerable<FPath> Directories
        {
            get { return Directory.GetDirectories(path).Select(directory => new FPath(directory)); }
        }

        public FPath Combine(string name)
        {
            return new FPath(Path.Combine(path, name));
        }

        public FPath CreateDirectory()
        {
            Directory.CreateDirectory(path);
            return this;
        }

        public string Read()
        {
            return File.ReadAllText(path);
        }

        public FPath Delete()
        {
            File.Delete(path);
            return this;
        }

        public static explicit operator string(FPath path)
        {
            return path.path;
        }
    }
}
