/*
 * An option row that steps through three special-symbol settings on each click. It keeps them in
 * two local flags and writes both back to the password scheme only in Apply. Cancel leaves the
 * settings untouched.
 */
using System.Windows.Forms;
using AlneNex.Windows.Forms.Mobile;

namespace AlneNex.SlimPasswords
{
	class PasswordSymbolsOptionView: FieldItemView, IOptionView
	{
		private bool m_webSafeSymbols;
		private bool m_symbols;

		public PasswordSymbolsOptionView(): base()
		{
			this.m_webSafeSymbols = Program.Settings.PasswordScheme.WebSafeSymbols;
			this.m_symbols = Program.Settings.PasswordScheme.Symbols;
			this.HorizontalPadding = this.VerticalPadding = ResourceCache.BaseHeight / 3;
			// If both flags are set, web-safe wins, so at most one flag is true, which the
			// three-state cycle in OnClick relies on.
			if (this.m_webSafeSymbols && m_symbols)
			{
				this.m_symbols = false;
			}
			this.UpdateFields();
		}

		private void UpdateFields()
		{
			// Later updates reuse the first field instead of adding another.
			TextField field =
				(this.Fields.Count > 0)? this.Fields[0] as TextField: null;
			if (field == null)
			{
				this.Fields.Add(
					field = 
						new TextField("")
						{
							Alignment = ContentAlignmentEx.MiddleLeft,
							MinimumHeight = ResourceCache.BaseHeight * 2
						});
			}
			if (this.m_symbols)
			{
				field.Text = "Include special symbols";
			}
			else if (this.m_webSafeSymbols)
			{
				field.Text = "Include web-safe special symbols";
			}
			else
			{
				field.Text = "Do not include special symbols";
			}
		}

		/// <summary>
		/// Cycles none → web-safe → full → none. For example, from web-safe (true, false), wss is
		/// false and symbols takes the old web-safe value true.
		/// </summary>
		protected override bool OnClick()
		{
			bool wss =
				!this.m_webSafeSymbols &&
				!this.m_symbols;
			this.m_symbols = this.m_webSafeSymbols;
			this.m_webSafeSymbols = wss;
			this.UpdateFields();
			return true;
		}

		#region IOptionView Members

		public void Apply()
		{
			Program.Settings.PasswordScheme.WebSafeSymbols =
				this.m_webSafeSymbols;
			Program.Settings.PasswordScheme.Symbols =
				this.m_symbols;
		}

		public void Cancel()
		{
		}

		#endregion
	}
}
