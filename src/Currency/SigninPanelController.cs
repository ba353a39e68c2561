/*
 * Runs a daily sign-in reward panel. It restores the last claimed index and day from player prefs,
 * then compares that day with the given day (both parsed as four-digit year, two-digit month and
 * two-digit day) to pick the current reward index. It marks each day controller claimed, active or
 * inactive, and the claim button awards that day's currency. Initialize must run before
 * OnClaimClicked, because the claim uses the index and day that Initialize stores. An unusable day
 * string opens an error window whose YES response sets up the network.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using TeltaNix.Audio;
using TeltaNix.Bridge;
using TeltaNix.Localization;
using TeltaNix.Window;
using TeltaNix.Utils;

namespace TeltaNix.Currency
{
	public class SigninPanelController : Page, IWindowResponse
	{
		public SigninDailyController[] dailyControllers;
		public Button claimButton;
		
		private int signinHistory;
		private int signinCurrent;
		private string lastSignin;
		private string today;

		#region keys
		// player prefs
		private const string SINGIN_HISTORY_KEY = "SINGIN_HISTORY_KEY";
		private const string LAST_SINGIN_DAY_KEY = "LAST_SINGIN_DAY_KEY";

		private const string SIGNIN_NETWORK_ERROR = "SIGNIN_NETWORK_ERROR";
		private const string SIGNIN_NETWORK_ERROR_CONFIRM = "SIGNIN_NETWORK_ERROR_CONFIRM";
		private const string SIGNIN_NETWORK_ERROR_CANCEL = "SIGNIN_NETWORK_ERROR_CANCEL";
		#endregion

		#region public
		public void Initialize(string today)
		{
			RestoreHistory();
			this.today = today;

			// A false result with an index of -1 happens only when today is null or its length
			// differs from SigninManager.DAY_NOTATION; every other path sets an index of 0 or
			// more.
			bool canSign = CanSign(today, out signinCurrent);

			// network error, show error
			if(!canSign && signinCurrent < 0 && WindowManager.instance != null)
			{
				WindowManager.instance.Initialize(
					0,
					this,
					LocalizationManager.instance.GetLocalizedValue(SIGNIN_NETWORK_ERROR),
					LocalizationManager.instance.GetLocalizedValue(SIGNIN_NETWORK_ERROR_CONFIRM),
					LocalizationManager.instance.GetLocalizedValue(SIGNIN_NETWORK_ERROR_CANCEL),
					true,
					true,
					false,
					false);
			}

			gameObject.SetActive(true);
			// Setup still runs with -1. Every controller except the last is then inactive, the
			// last is shown active, and the claim button stays disabled.
			Setup(signinCurrent);
		}

		/// <summary>
		/// Reloads history first so the check uses the stored prefs; the computed index is thrown
		/// away.
		/// </summary>
		public bool CanSign(string today)
		{
			RestoreHistory();

			int temp = 0;
			return CanSign(today, out temp);
		}
		#endregion
		#region internal
		private bool CanSign(string today, out int current)
		{
			bool canSign = false;
			// Stays -1 unless today has the expected length.
			current = -1;

			if(today != null && today.Length == SigninManager.DAY_NOTATION)
			{
				if(lastSignin.Length == SigninManager.DAY_NOTATION)
				{
					DateTime now = new DateTime(
						Int32.Parse(today.Substring(0, 4)),
						Int32.Parse(today.Substring(4, 2)),
						Int32.Parse(today.Substring(6, 2)));

					DateTime lastTime = new DateTime(
						Int32.Parse(lastSignin.Substring(0, 4)),
						Int32.Parse(lastSignin.Substring(4, 2)),
						Int32.Parse(lastSignin.Substring(6, 2)));

					// signed yesterday, can signed today
					// and open the next index
					if( lastTime.Equals(now.AddDays(-1)) )
					{
						canSign = true;
						// Consecutive day: the index advances and wraps. For example, with a
						// history of 2 it becomes 3, and it becomes 0 again once it reaches
						// DAY_TO_REPEAT.
						current = (signinHistory + 1) % SigninManager.DAY_TO_REPEAT;
					}
					// have sign today
					// and open the current index
					else if( lastTime.Equals(now) )
					{
						canSign = false;
						current = signinHistory % SigninManager.DAY_TO_REPEAT;
					}
					// have not sign for more than a day
					// and open new day
					else
					{
						// A gap of two or more days, or a stored day later than today, restarts
						// the cycle at 0.
						canSign = true;
						current = 0;
					}
				}
				else
				{
					// A stored day of a different length, such as the empty default, also starts
					// at index 0.
					canSign = true;
					current = 0;
				}
			}

			return canSign;
		}
		#endregion
		#region assets
		public void OnClaimClicked()
		{
			if(AudioPlayer.instance != null)
			{
				AudioPlayer.instance.PlaySFX(1.0f);
			}

			if(claimButton != null)
			{
				claimButton.interactable = false;
			}

			if(PlayerPrefsManager.instance != null)
			{
				// The claimed index becomes the history, so the next day's check advances from it.
				PlayerPrefsManager.instance.SetInt(SINGIN_HISTORY_KEY, signinCurrent);
				PlayerPrefsManager.instance.SetString(LAST_SINGIN_DAY_KEY, today);
			}

			if(CurrencyManager.instance != null)
			{
				// Indexes dailyControllers with the current index, so the array must hold at least
				// DAY_TO_REPEAT entries.
				CurrencyManager.instance.Earn(dailyControllers[signinCurrent].award, true, 15);
			}

			if(Notifier.Notify != null)
			{
				Notifier.Notify(false);
			}

			StartCoroutine(ClaimCoroutine());
		}

		public void OnClose()
		{
			if(AudioPlayer.instance != null)
			{
				AudioPlayer.instance.PlaySFX(0.7f);
			}

			if(CurrencyManager.instance != null)
			{
				CurrencyManager.instance.CloseSignin();
			}
		}
		#endregion
		#region inner logic
		private void RestoreHistory()
		{
			if(PlayerPrefsManager.instance != null)
			{
				// With the default of -1 and a signin yesterday, the next index is (-1 + 1) %
				// DAY_TO_REPEAT = 0.
				signinHistory = PlayerPrefsManager.instance.GetInt(SINGIN_HISTORY_KEY, -1);
				lastSignin = PlayerPrefsManager.instance.GetString(LAST_SINGIN_DAY_KEY, string.Empty);
			}
		}
		#endregion
		#region utility
		private void Setup(int index)
		{
			bool canClaim = false;

			// deactivated one
			for(int i = dailyControllers.Length - 2; i >= 0; --i)
			{
				if(i < index)
				{
					dailyControllers[i].Initialize(i, SigninDailyStatus.CLAIMED);
				}
				else if(i == index)
				{
					if(lastSignin.Equals(today))
					{
						dailyControllers[i].Initialize(i, SigninDailyStatus.CLAIMED);
					}
					else
					{
						dailyControllers[i].Initialize(i, SigninDailyStatus.ACTIVE);
						canClaim = true;
					}
				}
				else
				{
					dailyControllers[i].Initialize(i, SigninDailyStatus.DEACTIVE);
				}
			}

			if(index == dailyControllers.Length - 1)
			{
				if(lastSignin.Equals(today))
				{
					dailyControllers[index].Initialize(index, SigninDailyStatus.CLAIMED);
				}
				else
				{
					dailyControllers[index].Initialize(index, SigninDailyStatus.ACTIVE);
					canClaim = true;
				}
			}
			else
			{
				// When the index is not the last day, the last controller is still shown active,
				// but the claim button is not enabled by it.
				dailyControllers[dailyControllers.Length - 1].Initialize(dailyControllers.Length - 1, SigninDailyStatus.ACTIVE);
			}

			if(claimButton != null)
			{
				claimButton.interactable = canClaim;
			}
		}

		private IEnumerator ClaimCoroutine()
		{
			yield return new WaitForEndOfFrame();

			if(CurrencyManager.instance != null)
			{
				// waiting for the rolling
				while(CurrencyManager.instance.stopRolling == false)
				{
					yield return new WaitForEndOfFrame();
				}

				// and a extra moment for giving time to currency panel to load
				yield return new WaitForSeconds(0.6f);

				CurrencyManager.instance.CloseSignin();
			}
			
			yield return null;
		}
		#endregion

		public void OnWindowResponse(int windowId, ResponseCode response)
		{
			// Only a YES response starts the network setup; any other response does nothing here.
			if(response == ResponseCode.YES)
			{
				// network setup
				if(GameServicesManager.instance != null)
				{
					GameServicesManager.instance.SetupNetwork();
				}
			}
		}
	}
}
