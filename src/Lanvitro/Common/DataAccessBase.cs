namespace Lanvitro.Common
{
    /// <summary>
    /// The user and company whose databases the data access classes open.
    /// </summary>
    public abstract class DataAccessBase
    {
        protected string msUserId;
        protected int miCompanyNumber;
    }
}
