namespace TimeTable.Properties
{
    /// <summary>
    /// The program's images (blank placeholders), read from Properties/Resources.resx.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("TimeTable.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap documents_yellow_edit1
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("documents_yellow_edit1"))); }
        }

        internal static global::System.Drawing.Bitmap documents_yellow_exec
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("documents_yellow_exec"))); }
        }

        internal static global::System.Drawing.Bitmap noclass
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("noclass"))); }
        }
    }
}
