using System.Reflection;
using DigitalSchool_BackUp.My;
using Xunit;

namespace TimeTable.Tests
{
    /// <summary>
    /// The start: the application model opens the chooser with every permission but the serial
    /// key, so the trial check stays in force.
    /// </summary>
    public class StartTests
    {
        [Fact]
        public void TheStartOpensTheChooserWithTheTrialCheckInForce()
        {
            MyApplication application = MyProject.Application;
            typeof(MyApplication).GetMethod("OnCreateMainForm", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(application, null);
            object mainForm = typeof(MyApplication).GetProperty("MainForm", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(application);
            ChooseTimeTableForm chooser = Assert.IsType<ChooseTimeTableForm>(mainForm);
            Assert.True(chooser.m_Admin && chooser.m_MastersEntry && chooser.m_MastersView && chooser.m_GenerateTimeTable && chooser.m_TimeTableModify);
            Assert.False(chooser.m_ValidSerialKey);
            Assert.Same(MySettings.Default, MySettingsProperty.Settings);
            chooser.Dispose();
        }
    }
}
