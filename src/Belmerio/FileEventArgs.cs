using System;

namespace Belmerio
{
    ///
    ///  This is the set of arguments passed to a generic file event.
    ///
    public class FileEventArgs : EventArgs
    {
        /// <summary>
        /// Both fields are set once in the constructor and exposed read-only, so handlers cannot
        /// change them.
        /// </summary>
        private eFileEventType type;
        public string PathAndFilename { get { return this.pathAndFilename; } }
        private string pathAndFilename;
        public eFileEventType Type { get { return this.type; } }

        public FileEventArgs(eFileEventType type, String pathAndFilename) : base()
        {            
            this.type = type;
            this.pathAndFilename = pathAndFilename;
        }
    }
}
