// Stand-in for I2 Localization's Localize component: writes its term's translation into the Text on its object.
using UnityEngine;
using UnityEngine.UI;

namespace I2.Loc
{
	public class Localize : MonoBehaviour
	{
		/// <summary>The translation being applied; a receiver of OnModifyLocalization may change it before it is shown.</summary>
		public static string MainTranslation;

		public string mTerm = "";

		public string Term
		{
			get { return mTerm; }
			set { SetTerm(value, null); }
		}

		/// <summary>The secondary term (a font name in the game) has nothing to change here.</summary>
		public void SetTerm(string primary, string secondary)
		{
			mTerm = primary;
			if (isActiveAndEnabled)
			{
				OnLocalize();
			}
		}

		void OnEnable()
		{
			OnLocalize();
		}

		/// <summary>
		/// Shows the term in the current language: the translation goes through OnModifyLocalization
		/// on this object and then into its Text. A missing term leaves the text as it is.
		/// </summary>
		public void OnLocalize()
		{
			MainTranslation = LocalizationManager.GetTermTranslation(mTerm);
			if (MainTranslation == null)
			{
				return;
			}
			SendMessage("OnModifyLocalization", null, SendMessageOptions.DontRequireReceiver);
			Text text = GetComponent<Text>();
			if (text != null)
			{
				text.text = MainTranslation;
			}
		}
	}
}
