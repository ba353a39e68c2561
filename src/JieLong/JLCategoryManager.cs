/*
 * Leaving the category screen plays a sound effect, then hands control to the game manager. The
 * manager hides the categories and shows the main panel.
 */
using TeltaNix.Manager;
using TeltaNix.Audio;
using TeltaNix.Utils;

namespace TeltaNix.JieLong
{
	public class JLCategoryManager : CategoryManager
	{
		public override void OnLeave()
		{
			if (AudioPlayer.instance != null)
			{
				AudioPlayer.instance.PlaySFX(0.7f);
			}
			
			if (JieLongManager.instance != null)
			{
				JieLongManager.instance.LeaveCategory();
			}
		}
	}
}
