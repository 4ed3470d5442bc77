using System;
using System.IO;
using System.Security.Cryptography;

namespace DalneLia.Security.Cryptography
{
    /// <summary>
    /// SHA256 of a file's content as lower-case hex, the form of the package hashes the server
    /// sends; callers compare it ignoring case.
    /// </summary>
    public class FileSHA256Computer
    {
        public string ComputeHash(string path)
        {
            using var stream = File.OpenRead(path);
            return Convert.ToHexStringLower(SHA256.HashData(stream));
        }
    }
}
