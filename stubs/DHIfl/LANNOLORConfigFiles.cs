// Stand-in for the outside installation settings library LANNOLOR.DHIfl, written from this
// library's callers: the installation root is the folder named by the environment variable
// LANNOLOR_INSTALL_ROOT, else the running program's folder.
using System;

namespace LANNOLOR.DHIfl
{
    public static class LANNOLORConfigFiles
    {
        public static string GetInstallationRoot()
        {
            string root = Environment.GetEnvironmentVariable("LANNOLOR_INSTALL_ROOT");
            return string.IsNullOrEmpty(root) ? AppDomain.CurrentDomain.BaseDirectory : root;
        }
    }
}
