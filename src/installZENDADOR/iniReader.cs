using System;
using System.IO;

namespace installZENDADOR
{
    public class iniReader
    {
        // MAX_ENTRY (32768) is the Maximum Number of Entries 
        // that can be enumerated for a Section.
        // This is for Win 95/98.  
        // WinNT and Win2000 allow Environment Variables up to 64k.
        private const Int32 MAX_ENTRY = 32768;

        private string m_Filename;
        private string m_Section;
        /// <summary>
        /// Constructor for the INIFile Reader Class 
        /// </summary>
        /// <param name="file">The INI File to Use</param>
        public iniReader(string file)
        {
            Filename = file;

        }
        /// <summary>
        /// Property for Easy Retrieval of File Name
        /// </summary>
        public String Filename
        {
            get
            {
                return m_Filename;
            }
            set
            {
                m_Filename = value;
            }
        }


        /// <summary>
        /// Returns the rest of the last line starting with section, or "259" if none matches or
        /// reading fails.
        /// </summary>
        internal string getResult(string section)
        {
            string val = "259";
            try
            {
                if (File.Exists(Filename))
                {
                    using (StreamReader sr = new StreamReader(Filename))
                    {
                        String line;
                        //Read lines from the file until a null is returned.
                        while ((line = sr.ReadLine()) != null)
                        {
                            // Plain prefix match, so a shorter section text also matches longer
                            // keys.
                            if (line.StartsWith(section))
                            {
                                // Only the prefix is cut off; the rest of the line is the value.
                                val = line.Substring(section.Length);
                               
                            }
                        }
                    }
                }
            }
            catch (Exception)
            { }

            return val;
        }
    }
}
