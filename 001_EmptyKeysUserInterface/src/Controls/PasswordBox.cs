using EmptyKeys.UserInterface.Input;
using System;

#pragma warning disable 1634, 1691

namespace EmptyKeys.UserInterface.Controls
{
	/// <summary>
	/// Represents a control to add string of text to interface.
	/// </summary>
	public class PasswordBox : TextBox
	{
		#region Private members

		/// <summary>
		/// The dependency object type
		/// </summary>
		private static DependencyObjectType dependencyType;

		private static readonly Type typeOfThis;

		#endregion

		#region PasswordBox Dependency Properties
		#pragma warning restore 1691

		/// <summary>Identifies the 
		/// <see cref="P:EmptyKeys.UserInterface.Controls.PasswordBox.PasswordChar "/>
		/// dependency property. </summary>
		public static readonly DependencyProperty PasswordCharProperty;

		/// <summary>Identifies the 
		/// <see cref="P:EmptyKeys.UserInterface.Controls.PasswordBox.Password "/>
		/// dependency property. </summary>
		public static readonly DependencyProperty PasswordProperty;

		/// <summary>Identifies the 
		/// <see cref="P:EmptyKeys.UserInterface.Controls.PasswordBox.FakeText "/>
		/// dependency property. </summary>
		internal static readonly DependencyProperty FakeTextProperty;

		#pragma warning restore 1634
		#endregion

		/// <summary>
		/// Called when [password character changed].
		/// </summary>
		/// <param name="d">The dependency object.</param>
		/// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
		private static void OnPasswordCharChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			PasswordBox pb = d as PasswordBox;
			// This pushes later changes of the echo character into the editor. The constructor
			// copies the initial value.
			if (e.NewValue != null)
			{
				pb.TextEditor.PasswordChar = (char)e.NewValue;
			}
		}

		/// <summary>
		/// Gets or sets a value that indicates the character that is echoed as the user types.
		/// </summary>
		/// <value>
		/// 	Gets a value that indicates the character that is echoed as the user types.
		/// </value>
		public char PasswordChar 
		{
			get
			{
				return (char)GetValue(PasswordCharProperty);
			}

			set
			{
				SetValue(PasswordCharProperty, value);
			}
		}

		/// <summary>
		/// Called when [password change].
		/// </summary>
		/// <param name="d">The dependency object.</param>
		/// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
		private static void OnPasswordChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			PasswordBox pb = d as PasswordBox;
			// The inequality check ends the round trip: setting Text runs OnTextPropertyChanged,
			// which assigns Password back from Text.
			if (pb != null && pb.Password != pb.Text)
			{
				pb.Text = pb.Password;
			}
		}

		/// <summary>
		/// Gets or sets a value that represents the text that is displayed as the result of what the user types.
		/// </summary>
		/// <value>
		/// A value that represents the text that is displayed as the result of what the user types.
		/// </value>
		public string Password
		{
			get
			{
				return (string)GetValue(PasswordProperty);
			}

			set
			{
				SetValue(PasswordProperty, value);
			}
		}

		internal string FakeText
		{
			get
			{
				return (string)GetValue(FakeTextProperty);
			}

			set
			{
				SetValue(FakeTextProperty, value);
			}
		}

		/// <summary>
		/// Initializes static members of the <see cref="PasswordBox"/> class.
		/// </summary>
		static PasswordBox()
		{
			typeOfThis = typeof(PasswordBox);

			PasswordCharProperty = DependencyProperty.Register(
				"PasswordChar", typeof(char), typeOfThis,
				new FrameworkPropertyMetadata(
					'*',
					FrameworkPropertyMetadataOptions.None,
					new PropertyChangedCallback(PasswordBox.OnPasswordCharChanged)));

			PasswordProperty = DependencyProperty.Register(
				"Password", typeof(string), typeOfThis,
				new FrameworkPropertyMetadata(
					string.Empty,
					FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
					new PropertyChangedCallback(PasswordBox.OnPasswordChange)));

			FakeTextProperty = DependencyProperty.Register(
				"FakeText", typeof(string), typeOfThis,
				new FrameworkPropertyMetadata(string.Empty));

			dependencyType = DependencyObjectType.FromSystemTypeInternal(typeOfThis);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PasswordBox"/> class.
		/// </summary>
		public PasswordBox():base()
		{
			// The initial character is copied here because the change callback only fires once the
			// value differs from its default of '*'.
			TextEditor.PasswordMode = true;
			TextEditor.PasswordChar = PasswordChar;
		}

		/// <summary>
		/// Handle Text property change
		/// </summary>
		/// <param name="oldText">The old text.</param>
		/// <param name="newText">The new text.</param>
		protected override void OnTextPropertyChanged(string oldText, string newText)
		{
			// Base handling runs before the masked and plain copies are refreshed from Text.
			base.OnTextPropertyChanged(oldText, newText);
			// One PasswordChar per character of Text. For example, "abc" with '*' gives "***", and
			// empty text gives an empty string.
			FakeText = string.Empty.PadLeft(Text.Length, PasswordChar);
			// Together with OnPasswordChange, this keeps Password and Text equal whichever one is
			// set.
			Password = Text;
		}
	}
}
