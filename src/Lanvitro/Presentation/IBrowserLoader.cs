/*
 * COM-visible interface with a fixed GUID and one method that takes a URL string to load.
 */
using System;
using System.Runtime.InteropServices;

namespace Lanvitro.Presentation
{
    [Guid("93540D0C-4A74-4802-9DE0-96EBF200E38A")]
    [ComVisible(true)]
    public interface IBrowserLoader
    {
        void LoadBrowser(String psURL);
    }
}
