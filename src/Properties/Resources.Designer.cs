using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Resources;
using System.Runtime.CompilerServices;

namespace com.mivenia.framework.Properties
{
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0"), DebuggerNonUserCode]
    internal class Resources
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new ResourceManager("com.mivenia.framework.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        /// <summary>
        /// Accept single image (Bitmap).
        /// </summary>
        internal static Bitmap AcceptSingle
        {
            get { return (Bitmap)ResourceManager.GetObject("AcceptSingle", resourceCulture); }
        }

        /// <summary>
        /// Database Active (Bitmap).
        /// </summary>
        internal static Bitmap dbactive
        {
            get { return (Bitmap)ResourceManager.GetObject("dbactive", resourceCulture); }
        }

        /// <summary>
        /// Database Mode (Bitmap).
        /// </summary>
        internal static Bitmap dbMode
        {
            get { return (Bitmap)ResourceManager.GetObject("dbMode", resourceCulture); }
        }

        /// <summary>
        /// Database reading (Bitmap).
        /// </summary>
        internal static Bitmap dbReading
        {
            get { return (Bitmap)ResourceManager.GetObject("dbReading", resourceCulture); }
        }

        /// <summary>
        /// Folder Active (Bitmap).
        /// </summary>
        internal static Bitmap FolderActive
        {
            get { return (Bitmap)ResourceManager.GetObject("FolderActive", resourceCulture); }
        }

        /// <summary>
        /// Folder Mode (Bitmap).
        /// </summary>
        internal static Bitmap FolderMode
        {
            get { return (Bitmap)ResourceManager.GetObject("FolderMode", resourceCulture); }
        }

        /// <summary>
        /// Folder reading (Bitmap).
        /// </summary>
        internal static Bitmap FolderReading
        {
            get { return (Bitmap)ResourceManager.GetObject("FolderReading", resourceCulture); }
        }

        /// <summary>
        /// GotoImage (Bitmap).
        /// </summary>
        internal static Bitmap GotoImage
        {
            get { return (Bitmap)ResourceManager.GetObject("GotoImage", resourceCulture); }
        }

        internal static Bitmap GotoPage
        {
            get { return (Bitmap)ResourceManager.GetObject("GotoPage", resourceCulture); }
        }

        /// <summary>
        /// GotoX (Bitmap).
        /// </summary>
        internal static Bitmap GotoX
        {
            get { return (Bitmap)ResourceManager.GetObject("GotoX", resourceCulture); }
        }

        /// <summary>
        /// link Program (Bitmap).
        /// </summary>
        internal static Bitmap LinkProgram_16
        {
            get { return (Bitmap)ResourceManager.GetObject("LinkProgram_16", resourceCulture); }
        }

        /// <summary>
        /// Link Program 32 (Bitmap).
        /// </summary>
        internal static Bitmap LinkProgram_32
        {
            get { return (Bitmap)ResourceManager.GetObject("LinkProgram_32", resourceCulture); }
        }

        /// <summary>
        /// Mark (Bitmap).
        /// </summary>
        internal static Bitmap Mark
        {
            get { return (Bitmap)ResourceManager.GetObject("Mark", resourceCulture); }
        }

        /// <summary>
        /// MoveFirst (Bitmap).
        /// </summary>
        internal static Bitmap MoveFirst
        {
            get { return (Bitmap)ResourceManager.GetObject("MoveFirst", resourceCulture); }
        }

        /// <summary>
        /// MoveLast (Bitmap).
        /// </summary>
        internal static Bitmap MoveLast
        {
            get { return (Bitmap)ResourceManager.GetObject("MoveLast", resourceCulture); }
        }

        /// <summary>
        /// MoveNext (Bitmap).
        /// </summary>
        internal static Bitmap MoveNext
        {
            get { return (Bitmap)ResourceManager.GetObject("MoveNext", resourceCulture); }
        }

        internal static Bitmap MoveNode_32
        {
            get { return (Bitmap)ResourceManager.GetObject("MoveNode_32", resourceCulture); }
        }

        internal static Bitmap MoveNodeBack_32
        {
            get { return (Bitmap)ResourceManager.GetObject("MoveNodeBack_32", resourceCulture); }
        }

        /// <summary>
        /// MovePrevious (Bitmap).
        /// </summary>
        internal static Bitmap MovePrevious
        {
            get { return (Bitmap)ResourceManager.GetObject("MovePrevious", resourceCulture); }
        }

        /// <summary>
        /// miveniaIcon (Bitmap).
        /// </summary>
        internal static Bitmap miveniaIcon
        {
            get { return (Bitmap)ResourceManager.GetObject("miveniaIcon", resourceCulture); }
        }

        /// <summary>
        /// Resize (Bitmap).
        /// </summary>
        internal static Bitmap Resize
        {
            get { return (Bitmap)ResourceManager.GetObject("Resize", resourceCulture); }
        }

        /// <summary>
        /// Settings (Bitmap).
        /// </summary>
        internal static Bitmap Settings
        {
            get { return (Bitmap)ResourceManager.GetObject("Settings", resourceCulture); }
        }
    }
}
