/*
 * A ToggleButton that, on mouse enter, plays the CheckBox hover sound when sound is enabled for
 * this element.
 */
using EmptyKeys.UserInterface.Controls.Primitives;
using EmptyKeys.UserInterface.Media;

namespace EmptyKeys.UserInterface.Controls
{
	public class CheckBox : ToggleButton
	{
        private static DependencyObjectType dependencyType;

		static CheckBox()
		{
            dependencyType = DependencyObjectType.FromSystemTypeInternal(typeof(CheckBox));
        }

        internal override void PlaySoundOnMouseEnter()
		{
			if (SoundManager.GetIsSoundEnabled(this))
			{
				SoundManager.Instance.PlaySoundSource(this, SoundType.CheckBoxHover);
			}
		}
	}
}
