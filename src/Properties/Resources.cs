namespace LANNOLOR.SetupEditorEx.Gui.Properties
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// All resource access goes through static members; an instance of this class carries no state
    /// of its own.
    /// </summary>
    [DebuggerNonUserCode, GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal class Resources
    {
        /// <summary>
        /// Null until ResourceManager is first read; after that, every property reuses the same
        /// manager.
        /// </summary>
        private static ResourceManager resourceMan;
        /// <summary>
        /// Null by default, in which case the ResourceManager looks resources up for the calling
        /// thread's current UI culture.
        /// </summary>
        private static CultureInfo resourceCulture;

        internal Resources()
        {
        }

        /// <summary>
        /// GetObject returns null when no entry has this name, and the cast lets that null through,
        /// so callers get null rather than an exception.
        /// </summary>
        internal static Bitmap back
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("back", resourceCulture);
            }
        }

        internal static Bitmap contents
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("contents", resourceCulture);
            }
        }

        internal static Bitmap ContentTree
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("ContentTree", resourceCulture);
            }
        }

        /// <summary>
        /// The texts with the LannolorEngineSimpleLauncher_ prefix are looked up under their full
        /// property names. GetString returns null for a missing name and throws when the entry
        /// found is not a string.
        /// </summary>
        internal static string LannolorEngineSimpleLauncher_AboveNormal
        {
            get
            {
                return ResourceManager.GetString("LannolorEngineSimpleLauncher_AboveNormal", resourceCulture);
            }
        }

        internal static string LannolorEngineSimpleLauncher_AutocalibrationComplete
        {
            get
            {
                return ResourceManager.GetString("LannolorEngineSimpleLauncher_AutocalibrationComplete", resourceCulture);
            }
        }

        internal static string LannolorEngineSimpleLauncher_AutoCalibrationEnd
        {
            get
            {
                return ResourceManager.GetString("LannolorEngineSimpleLauncher_AutoCalibrationEnd", resourceCulture);
            }
        }

        internal static string LannolorEngineSimpleLauncher_BelowNormal
        {
            get
            {
                return ResourceManager.GetString("LannolorEngineSimpleLauncher_BelowNormal", resourceCulture);
            }
        }

        internal static string LannolorEngineSimpleLauncher_High
        {
            get
            {
                return ResourceManager.GetString("LannolorEngineSimpleLauncher_High", resourceCulture);
            }
        }

        internal static string LannolorEngineSimpleLauncher_Idle
        {
            get
            {
                return ResourceManager.GetString("LannolorEngineSimpleLauncher_Idle", resourceCulture);
            }
        }

        internal static string LannolorEngineSimpleLauncher_Normal
        {
            get
            {
                return ResourceManager.GetString("LannolorEngineSimpleLauncher_Normal", resourceCulture);
            }
        }

        internal static string LannolorEngineSimpleLauncher_RealTime
        {
            get
            {
                return ResourceManager.GetString("LannolorEngineSimpleLauncher_RealTime", resourceCulture);
            }
        }

        internal static string LannolorEngineSimpleLauncher_Resume
        {
            get
            {
                return ResourceManager.GetString("LannolorEngineSimpleLauncher_Resume", resourceCulture);
            }
        }

        internal static string LannolorEngineSimpleLauncher_Suspend
        {
            get
            {
                return ResourceManager.GetString("LannolorEngineSimpleLauncher_Suspend", resourceCulture);
            }
        }

        /// <summary>
        /// These two texts are read through resourceCulture like all the others, so setting Culture
        /// changes what the next read returns but not values already fetched.
        /// </summary>
        internal static string LannolorSeBooleanTypeConverter_False
        {
            get
            {
                return ResourceManager.GetString("LannolorSeBooleanTypeConverter_False", resourceCulture);
            }
        }

        internal static string LannolorSeBooleanTypeConverter_True
        {
            get
            {
                return ResourceManager.GetString("LannolorSeBooleanTypeConverter_True", resourceCulture);
            }
        }

        /// <summary>
        /// The key is the literal property name; renaming the entry in the resource file fails only
        /// at run time, since nothing checks the string when compiling.
        /// </summary>
        internal static string ErrListView_ExtendValidationSucceed
        {
            get
            {
                return ResourceManager.GetString("ErrListView_ExtendValidationSucceed", resourceCulture);
            }
        }

        /// <summary>
        /// HelpIndex_Index and HelpIndex_Keyword are two separate entries, each read afresh on
        /// every access.
        /// </summary>
        internal static string HelpIndex_Index
        {
            get
            {
                return ResourceManager.GetString("HelpIndex_Index", resourceCulture);
            }
        }

        internal static string HelpIndex_Keyword
        {
            get
            {
                return ResourceManager.GetString("HelpIndex_Keyword", resourceCulture);
            }
        }

        /// <summary>
        /// From here on, the image properties work like back: a cast of GetObject for a key equal
        /// to the property name.
        /// </summary>
        internal static Bitmap HH11
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("HH11", resourceCulture);
            }
        }

        internal static Bitmap home
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("home", resourceCulture);
            }
        }

        internal static Bitmap hr
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("hr", resourceCulture);
            }
        }

        internal static Bitmap index
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("index", resourceCulture);
            }
        }

        internal static Bitmap next
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("next", resourceCulture);
            }
        }

        /// <summary>
        /// Used by the workspace tree view as image index 2, the icon for items whose Valid returns
        /// false.
        /// </summary>
        internal static Bitmap notOKSign
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("notOKSign", resourceCulture);
            }
        }

        /// <summary>
        /// Used by the workspace tree view as image index 1, the icon for valid items already
        /// touched.
        /// </summary>
        internal static Bitmap OKSign
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("OKSign", resourceCulture);
            }
        }

        internal static Bitmap refresh
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("refresh", resourceCulture);
            }
        }

        internal static Bitmap search
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("search", resourceCulture);
            }
        }

        internal static Bitmap stop
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("stop", resourceCulture);
            }
        }

        internal static Bitmap synch
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("synch", resourceCulture);
            }
        }

        /// <summary>
        /// Used by the workspace tree view as image index 0, the icon for valid items not yet
        /// touched; it is added first, so its position must stay first.
        /// </summary>
        internal static Bitmap todo_sig
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("todo_sig", resourceCulture);
            }
        }

        /// <summary>
        /// For a culture that lacks this entry, ResourceManager falls back along the culture's
        /// parent chain to the neutral resources.
        /// </summary>
        internal static string ToolStripMenuItem_Copy
        {
            get
            {
                return ResourceManager.GetString("ToolStripMenuItem_Copy", resourceCulture);
            }
        }

        internal static string ToolStripMenuItem_Paste
        {
            get
            {
                return ResourceManager.GetString("ToolStripMenuItem_Paste", resourceCulture);
            }
        }

        internal static string ToolStripMenuItem_ZoomToActive
        {
            get
            {
                return ResourceManager.GetString("ToolStripMenuItem_ZoomToActive", resourceCulture);
            }
        }

        /// <summary>
        /// TopicsFound_Index and TopicsFound_Topic are separate keys; like every text here, they
        /// return null if absent.
        /// </summary>
        internal static string TopicsFound_Index
        {
            get
            {
                return ResourceManager.GetString("TopicsFound_Index", resourceCulture);
            }
        }

        internal static string TopicsFound_Topic
        {
            get
            {
                return ResourceManager.GetString("TopicsFound_Topic", resourceCulture);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                // The manager is created once, on the first read of this property, and then cached
                // in resourceMan for all later reads.
                if (object.ReferenceEquals(resourceMan, null))
                {
                    ResourceManager manager = new ResourceManager("LANNOLOR.SetupEditorEx.Gui.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = manager;
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// The backing field is static, so setting Culture affects every later property read on all
        /// threads.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

    }
}
