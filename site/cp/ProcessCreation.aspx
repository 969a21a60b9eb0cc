<%@ Page Language="C#" MasterPageFile="~/Administrator/MasterPage.master" Inherits="cp_ProcessCreation" Title="Process Creation" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <table>
        <tr><td>Process Id</td><td><asp:TextBox ID="txtPid" runat="server" /></td></tr>
        <tr><td colspan="2">Master Table Fields
                <asp:GridView ID="gvMaster" runat="server" AutoGenerateColumns="false">
                    <Columns>
                        <asp:TemplateField HeaderText="Field Description"><ItemTemplate><asp:TextBox ID="Field_Description" runat="server" /></ItemTemplate></asp:TemplateField>
                        <asp:TemplateField HeaderText="Field Name"><ItemTemplate><asp:TextBox ID="Field_Name" runat="server" /></ItemTemplate></asp:TemplateField>
                        <asp:TemplateField HeaderText="Group Name"><ItemTemplate><asp:TextBox ID="Group_Name" runat="server" /></ItemTemplate></asp:TemplateField>
                        <asp:TemplateField HeaderText="Field Type"><ItemTemplate><asp:DropDownList ID="Field_Type" runat="server"><asp:ListItem>--Select--</asp:ListItem><asp:ListItem>Varchar</asp:ListItem><asp:ListItem>nVarchar</asp:ListItem><asp:ListItem>Decimal</asp:ListItem><asp:ListItem>Date Time</asp:ListItem><asp:ListItem>Date</asp:ListItem><asp:ListItem>Bool</asp:ListItem><asp:ListItem>Auto Increment</asp:ListItem><asp:ListItem>Text</asp:ListItem><asp:ListItem>Phone No</asp:ListItem><asp:ListItem>Email</asp:ListItem><asp:ListItem>I-Frame</asp:ListItem></asp:DropDownList></ItemTemplate></asp:TemplateField>
                        <asp:TemplateField HeaderText="Field Length"><ItemTemplate><asp:TextBox ID="Field_Length" runat="server" /></ItemTemplate></asp:TemplateField>
                        <asp:TemplateField HeaderText="Decimal Length"><ItemTemplate><asp:TextBox ID="Decimal_Length" runat="server" /></ItemTemplate></asp:TemplateField>
                        <asp:TemplateField HeaderText="Control Type"><ItemTemplate><asp:DropDownList ID="Control_Type" runat="server"><asp:ListItem>--Select--</asp:ListItem><asp:ListItem>Text Box</asp:ListItem><asp:ListItem>Label</asp:ListItem><asp:ListItem>List Box</asp:ListItem><asp:ListItem>Combo Box</asp:ListItem><asp:ListItem>Radio Button</asp:ListItem><asp:ListItem>Hyper Link</asp:ListItem><asp:ListItem>File Upload</asp:ListItem><asp:ListItem>Check Box</asp:ListItem><asp:ListItem>Date Time Picker</asp:ListItem><asp:ListItem>Html Editor</asp:ListItem><asp:ListItem>I-Frame</asp:ListItem><asp:ListItem>None</asp:ListItem></asp:DropDownList></ItemTemplate></asp:TemplateField>
                        <asp:TemplateField HeaderText="Control Width"><ItemTemplate><asp:TextBox ID="Control_Width" runat="server" Text='<%# Eval("Control_Width") %>' Width="40" /></ItemTemplate></asp:TemplateField>
                        <asp:TemplateField HeaderText="Control Lines"><ItemTemplate><asp:TextBox ID="Control_Lines" runat="server" Text='<%# Eval("Control_Lines") %>' Width="40" /></ItemTemplate></asp:TemplateField>
                        <asp:TemplateField HeaderText="Combo Value"><ItemTemplate><asp:TextBox ID="Combo_Value" runat="server" /></ItemTemplate></asp:TemplateField>
                        <asp:TemplateField HeaderText="Default Value"><ItemTemplate><asp:TextBox ID="Default_Value" runat="server" /></ItemTemplate></asp:TemplateField>
                        <asp:TemplateField HeaderText="Allow Null"><ItemTemplate><asp:CheckBox ID="Allow_Null" runat="server" /></ItemTemplate></asp:TemplateField>
                        <asp:TemplateField HeaderText="Agent Editable"><ItemTemplate><asp:CheckBox ID="Agent_Editable" runat="server" /></ItemTemplate></asp:TemplateField>
                        <asp:TemplateField HeaderText="User Editable"><ItemTemplate><asp:CheckBox ID="User_Editable" runat="server" /></ItemTemplate></asp:TemplateField>
                        <asp:TemplateField HeaderText="Show In CallTrail"><ItemTemplate><asp:CheckBox ID="Show_In_CallTrail" runat="server" /></ItemTemplate></asp:TemplateField>
                        <asp:TemplateField HeaderText="Send By Email"><ItemTemplate><asp:CheckBox ID="Send_By_Email" runat="server" /></ItemTemplate></asp:TemplateField>
                        <asp:TemplateField HeaderText="Order No"><ItemTemplate><asp:TextBox ID="Order_No" runat="server" Text='<%# Eval("Order_No") %>' Width="40" /></ItemTemplate></asp:TemplateField>
                        <asp:TemplateField HeaderText="Unique Field"><ItemTemplate><asp:CheckBox ID="Unique_Field" runat="server" /></ItemTemplate></asp:TemplateField>
                        <asp:TemplateField HeaderText="Allow Filter"><ItemTemplate><asp:CheckBox ID="Allow_Filter" runat="server" /></ItemTemplate></asp:TemplateField>
                        <asp:TemplateField HeaderText="Remarks"><ItemTemplate><asp:TextBox ID="Remarks" runat="server" /></ItemTemplate></asp:TemplateField>
                        <asp:TemplateField HeaderText="By Other DB"><ItemTemplate><asp:CheckBox ID="By_Other_DB" runat="server" /></ItemTemplate></asp:TemplateField>
                        <asp:TemplateField HeaderText="Add In Wave File"><ItemTemplate><asp:CheckBox ID="Add_In_Wave_File" runat="server" /></ItemTemplate></asp:TemplateField>
                        <asp:TemplateField HeaderText="Java Script"><ItemTemplate><asp:TextBox ID="Java_Script" runat="server" /></ItemTemplate></asp:TemplateField>
                        <asp:TemplateField HeaderText="Agent Visible"><ItemTemplate><asp:CheckBox ID="Agent_Visible" runat="server" /></ItemTemplate></asp:TemplateField>
                        <asp:TemplateField HeaderText="Calling Order By"><ItemTemplate><asp:TextBox ID="Calling_Order_By" runat="server" /></ItemTemplate></asp:TemplateField>
                        <asp:TemplateField HeaderText="Show In TMS"><ItemTemplate><asp:CheckBox ID="Show_In_TMS" runat="server" /></ItemTemplate></asp:TemplateField>
                        <asp:TemplateField HeaderText="Group Value"><ItemTemplate><asp:TextBox ID="Group_Value" runat="server" /></ItemTemplate></asp:TemplateField>
                    </Columns>
                </asp:GridView>
            </td></tr>
        <tr><td colspan="2">Log Table Fields
                <asp:GridView ID="gvLog" runat="server" AutoGenerateColumns="false">
                    <Columns>
                        <asp:TemplateField HeaderText="Field Description"><ItemTemplate><asp:TextBox ID="Field_Description" runat="server" /></ItemTemplate></asp:TemplateField>
                        <asp:TemplateField HeaderText="Field Name"><ItemTemplate><asp:TextBox ID="Field_Name" runat="server" /></ItemTemplate></asp:TemplateField>
                        <asp:TemplateField HeaderText="Group Name"><ItemTemplate><asp:TextBox ID="Group_Name" runat="server" /></ItemTemplate></asp:TemplateField>
                        <asp:TemplateField HeaderText="Call Status"><ItemTemplate><asp:TextBox ID="Call_Status" runat="server" /></ItemTemplate></asp:TemplateField>
                        <asp:TemplateField HeaderText="Field Type"><ItemTemplate><asp:DropDownList ID="Field_Type" runat="server"><asp:ListItem>--Select--</asp:ListItem><asp:ListItem>Varchar</asp:ListItem><asp:ListItem>nVarchar</asp:ListItem><asp:ListItem>Decimal</asp:ListItem><asp:ListItem>Date Time</asp:ListItem><asp:ListItem>Date</asp:ListItem><asp:ListItem>Bool</asp:ListItem><asp:ListItem>Auto Increment</asp:ListItem><asp:ListItem>Text</asp:ListItem><asp:ListItem>Phone No</asp:ListItem><asp:ListItem>Email</asp:ListItem><asp:ListItem>I-Frame</asp:ListItem></asp:DropDownList></ItemTemplate></asp:TemplateField>
                        <asp:TemplateField HeaderText="Field Length"><ItemTemplate><asp:TextBox ID="Field_Length" runat="server" /></ItemTemplate></asp:TemplateField>
                        <asp:TemplateField HeaderText="Decimal Length"><ItemTemplate><asp:TextBox ID="Decimal_Length" runat="server" /></ItemTemplate></asp:TemplateField>
                        <asp:TemplateField HeaderText="Control Type"><ItemTemplate><asp:DropDownList ID="Control_Type" runat="server"><asp:ListItem>--Select--</asp:ListItem><asp:ListItem>Text Box</asp:ListItem><asp:ListItem>Label</asp:ListItem><asp:ListItem>List Box</asp:ListItem><asp:ListItem>Combo Box</asp:ListItem><asp:ListItem>Radio Button</asp:ListItem><asp:ListItem>Hyper Link</asp:ListItem><asp:ListItem>File Upload</asp:ListItem><asp:ListItem>Check Box</asp:ListItem><asp:ListItem>Date Time Picker</asp:ListItem><asp:ListItem>Html Editor</asp:ListItem><asp:ListItem>I-Frame</asp:ListItem><asp:ListItem>None</asp:ListItem></asp:DropDownList></ItemTemplate></asp:TemplateField>
                        <asp:TemplateField HeaderText="Control Width"><ItemTemplate><asp:TextBox ID="Control_Width" runat="server" Text='<%# Eval("Control_Width") %>' Width="40" /></ItemTemplate></asp:TemplateField>
                        <asp:TemplateField HeaderText="Control Lines"><ItemTemplate><asp:TextBox ID="Control_Lines" runat="server" Text='<%# Eval("Control_Lines") %>' Width="40" /></ItemTemplate></asp:TemplateField>
                        <asp:TemplateField HeaderText="Combo Value"><ItemTemplate><asp:TextBox ID="Combo_Value" runat="server" /></ItemTemplate></asp:TemplateField>
                        <asp:TemplateField HeaderText="Default Value"><ItemTemplate><asp:TextBox ID="Default_Value" runat="server" /></ItemTemplate></asp:TemplateField>
                        <asp:TemplateField HeaderText="Allow Null"><ItemTemplate><asp:CheckBox ID="Allow_Null" runat="server" /></ItemTemplate></asp:TemplateField>
                        <asp:TemplateField HeaderText="Agent Editable"><ItemTemplate><asp:CheckBox ID="Agent_Editable" runat="server" /></ItemTemplate></asp:TemplateField>
                        <asp:TemplateField HeaderText="User Editable"><ItemTemplate><asp:CheckBox ID="User_Editable" runat="server" /></ItemTemplate></asp:TemplateField>
                        <asp:TemplateField HeaderText="Show In CallTrail"><ItemTemplate><asp:CheckBox ID="Show_In_CallTrail" runat="server" /></ItemTemplate></asp:TemplateField>
                        <asp:TemplateField HeaderText="Show In Disposition"><ItemTemplate><asp:CheckBox ID="Show_In_Disposition" runat="server" /></ItemTemplate></asp:TemplateField>
                        <asp:TemplateField HeaderText="Java Script"><ItemTemplate><asp:TextBox ID="Java_Script" runat="server" /></ItemTemplate></asp:TemplateField>
                        <asp:TemplateField HeaderText="Send By Email"><ItemTemplate><asp:CheckBox ID="Send_By_Email" runat="server" /></ItemTemplate></asp:TemplateField>
                        <asp:TemplateField HeaderText="Order No"><ItemTemplate><asp:TextBox ID="Order_No" runat="server" Text='<%# Eval("Order_No") %>' Width="40" /></ItemTemplate></asp:TemplateField>
                        <asp:TemplateField HeaderText="By Other DB"><ItemTemplate><asp:CheckBox ID="By_Other_DB" runat="server" /></ItemTemplate></asp:TemplateField>
                        <asp:TemplateField HeaderText="Remarks"><ItemTemplate><asp:TextBox ID="Remarks" runat="server" /></ItemTemplate></asp:TemplateField>
                        <asp:TemplateField HeaderText="Allow Filter"><ItemTemplate><asp:CheckBox ID="Allow_Filter" runat="server" /></ItemTemplate></asp:TemplateField>
                    </Columns>
                </asp:GridView>
            </td></tr>
    </table>
    <asp:Button ID="btnSave" runat="server" Text="Create Process" OnClick="btnSave_Click" />
</asp:Content>
