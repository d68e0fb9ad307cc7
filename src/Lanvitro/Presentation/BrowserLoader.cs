/*
 * Exposes a COM-creatable class whose LoadBrowser call shows a form modally and disposes it once
 * it closes.
 */
using System;


namespace Lanvitro.Presentation
{
    /// <summary>
    /// ClassInterfaceType.None means COM callers reach this class only through IBrowserLoader, and
    /// changing the Guid breaks existing registrations.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.Guid("B7769BB9-7B44-46F4-80BC-D8115FE4E80D")]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class BrowserLoader : IBrowserLoader
    {
        public void LoadBrowser(string psURL)
        {
            // ShowDialog is modal, so the call returns only after the form closes, and the using
            // block then disposes it.
            using (frmMigTest frmDashboard = new frmMigTest())
            {
                frmDashboard.ShowDialog();
            }
        }  
    }
}
