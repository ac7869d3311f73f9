namespace AlneNex.SlimPasswords
{
  /// <summary>
  /// The entry screen for the small screens of phones without a touch screen: the user name,
  /// e-mail and password, then one row for the address and notes.
  /// </summary>
  internal class PasswordItemScreenSmall : PasswordItemScreen
  {
    public PasswordItemScreenSmall(PasswordItem item)
      : base(item)
    {
    }

    protected override void AddRows(PasswordItem item)
    {
      AddValueRow(new VerticalValueView("User name", item.UserName));
      AddValueRow(new VerticalValueView("E-mail", item.Email));
      AddValueRow(new VerticalPasswordView(item.Password, Program.Settings.ShowPasswordByDefault));
      if (!string.IsNullOrEmpty(item.UrlAddress) || !string.IsNullOrEmpty(item.Notes))
      {
        AddRow(new MoreInfoView(item.UrlAddress, item.Notes));
      }
    }
  }
}
