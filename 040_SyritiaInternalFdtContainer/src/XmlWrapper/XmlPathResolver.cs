/*
 * Resolves entity URIs during XML loading. Entities registered with Add take precedence, then the
 * file at the URI's local path, then a file of the same name in each search directory, tried in
 * array order. Files are returned as read-only streams that others may also read, and null is
 * returned when nothing matches.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Xml;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    public class XmlPathResolver : XmlResolver
    {
        private string[] paths;
        private Hashtable hashTable = new Hashtable();

        public XmlPathResolver(string[] paths)
        {
            this.paths = paths;
        }

        /// <summary>
        /// Keys are compared by Uri equality; adding the same Uri twice makes Hashtable throw
        /// ArgumentException.
        /// </summary>
        public void Add(
            Uri absoluteUri,
            object entity)
        {
            hashTable.Add(absoluteUri, entity);
        }

        public override ICredentials Credentials
        {
            set 
            {
                throw new NotSupportedException();
            }
        }

        public override object GetEntity(
            Uri absoluteUri,
            string role,
            Type ofObjectToReturn)
        {
            if (absoluteUri == null)
                throw new ArgumentNullException("absoluteUri");
            if (hashTable.ContainsKey(absoluteUri))
                return hashTable[absoluteUri];
            if (!File.Exists(absoluteUri.LocalPath))
            {
                FileInfo fileInfo = new FileInfo(absoluteUri.LocalPath);
                // Only the file name is kept, so a URI ending in a.xsd matches a.xsd in the first
                // listed directory that contains it.
                foreach (string path in paths)
                {
                    string combinedPath = Path.Combine(path, fileInfo.Name);
                    if (File.Exists(combinedPath))
                        return File.Open(combinedPath, FileMode.Open, FileAccess.Read, FileShare.Read);
                }
                return null;
            }
            return File.Open(absoluteUri.LocalPath, FileMode.Open, FileAccess.Read, FileShare.Read);
        }
    }
}
