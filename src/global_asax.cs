namespace ASP
{
    /// <summary>
    /// The application class that the pages' ApplicationInstance properties name.
    /// </summary>
    public class global_asax : System.Web.HttpApplication
    {
    }
}
