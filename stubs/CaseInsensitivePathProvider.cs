// Stand-in for the Windows host's case-insensitive file system: finds a view or other file of the
// site whatever the case of the URL that names it (Linux paths are case-sensitive).
using System.IO;
using System.Linq;
using System.Web.Hosting;

namespace Stubs
{
    public class CaseInsensitivePathProvider : VirtualPathProvider
    {
        private class PhysicalFile : VirtualFile
        {
            private readonly string path;

            public PhysicalFile(string virtualPath, string path) : base(virtualPath)
            {
                this.path = path;
            }

            public override Stream Open()
            {
                return File.OpenRead(path);
            }
        }

        /// <summary>The file or folder that the virtual path names, matched one segment at a time without case.</summary>
        private static string Find(string virtualPath)
        {
            string path = HostingEnvironment.ApplicationPhysicalPath;
            foreach (string segment in System.Web.VirtualPathUtility.ToAppRelative(virtualPath).TrimStart('~').Split('/').Where(s => s != ""))
            {
                if (!Directory.Exists(path))
                {
                    return null;
                }
                path = Directory.EnumerateFileSystemEntries(path)
                    .FirstOrDefault(e => string.Equals(Path.GetFileName(e), segment, System.StringComparison.OrdinalIgnoreCase));
                if (path == null)
                {
                    return null;
                }
            }
            return path;
        }

        public override bool FileExists(string virtualPath)
        {
            return Previous.FileExists(virtualPath) || File.Exists(Find(virtualPath) ?? "");
        }

        public override bool DirectoryExists(string virtualDir)
        {
            return Previous.DirectoryExists(virtualDir) || Directory.Exists(Find(virtualDir) ?? "");
        }

        public override VirtualFile GetFile(string virtualPath)
        {
            return Previous.FileExists(virtualPath) ? Previous.GetFile(virtualPath) : new PhysicalFile(virtualPath, Find(virtualPath));
        }
    }
}
