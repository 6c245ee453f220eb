using SQLite;
using System;

namespace DalviZo
{
    /// <summary>
    /// One stored file per URL, keyed by the hash of its URL.
    /// </summary>
    public class File
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        [Ignore]
        public string Url { 
            // Write-only; only the MD5 hash is kept, so the URL cannot be read back.
            set
            {
                UrlHash = Utils.CalculateMD5Hash(value);
            }
        }

        /// <summary>
        /// Unique, so storing two files for the same URL breaks the constraint.
        /// </summary>
        [Unique]
        public string UrlHash { get; set; }

        public byte[] Data { get; set; }

        //CreaDate
        //Indicates the File's creation date as UTC.
        public DateTime CreaDate { get; private set; }

        public File()
        {
            //we initialize the file's creation date as UTC
            CreaDate = DateTime.UtcNow;
        }
    }
}
