/// <summary>
/// The master of the report pages: the admin master page's layout and work under its own name.
/// </summary>
public partial class ReportMasterPage : Administrator_MasterPage
{
}
