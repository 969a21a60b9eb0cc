public partial class SOS_test
{
    protected global::GroupDropDownList GroupDropDownList1;
}
