using Microsoft.VisualBasic.ApplicationServices;
using TimeTable;

namespace DigitalSchool_BackUp.My
{
    /// <summary>
    /// The start of the program: the Visual Basic application model, whose Shutdown event saves
    /// MySettings.
    /// </summary>
    internal static class MyProject
    {
        static readonly MyApplication m_Application = new MyApplication();

        internal static MyApplication Application
        {
            get { return m_Application; }
        }
    }

    internal class MyApplication : WindowsFormsApplicationBase
    {
        [System.STAThread]
        internal static void Main(string[] Args)
        {
            MyProject.Application.Run(Args);
        }

        public MyApplication() : base(AuthenticationMode.Windows)
        {
            this.IsSingleInstance = false;
            this.EnableVisualStyles = true;
            this.SaveMySettingsOnExit = true;
            this.ShutdownStyle = ShutdownMode.AfterMainFormCloses;
            this.UnhandledException += new UnhandledExceptionEventHandler(MyApplication_UnhandledException);
        }

        /// <summary>
        /// An error that no screen catches, such as opening a written .doc on a machine that has no
        /// program for it, is reported and the program goes on.
        /// </summary>
        void MyApplication_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            System.Windows.Forms.MessageBox.Show(e.Exception.Message, "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            e.ExitApplication = false;
        }

        /// <summary>
        /// The chooser gets every permission but m_ValidSerialKey: there is no serial key, so the
        /// trial check stays in force.
        /// </summary>
        protected override void OnCreateMainForm()
        {
            ChooseTimeTableForm myChooseTimeTableForm = new ChooseTimeTableForm();
            myChooseTimeTableForm.m_Admin = true;
            myChooseTimeTableForm.m_MastersEntry = true;
            myChooseTimeTableForm.m_MastersView = true;
            myChooseTimeTableForm.m_GenerateTimeTable = true;
            myChooseTimeTableForm.m_TimeTableModify = true;
            this.MainForm = myChooseTimeTableForm;
        }
    }

    internal static class MySettingsProperty
    {
        internal static MySettings Settings
        {
            get { return MySettings.Default; }
        }
    }
}
