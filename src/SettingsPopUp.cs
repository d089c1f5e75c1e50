/*
 * Keeps the game's options and their UI controls in step. Awake reads the current language and the
 * GameManager settings into the dropdown, toggles and slider, then re-applies them through the Set
 * methods so GameManager, MasterAudio and the quality label match what is shown. Each Set method
 * afterwards writes one option to GameManager, and the audio ones also mute or unmute MasterAudio.
 * The two steering toggles are kept opposite to each other.
 */
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SettingsPopUp : PopUpBase
{
	public Dropdown dropdown;
	public Toggle sound;
	public Toggle music;
	public Toggle highQuality;
	public Toggle everyplay;
	public Toggle alternativeSteer;
	public Toggle normalSteer;
	public Slider quality;
	public I2.Loc.Localize qualityText;
	public Text qualityTextUI;

	public override void MakeIntro()
	{
		base.MakeIntro();
	}

	public override void MakeOutro()
	{
		base.MakeOutro();
	}

	public override void Awake()
	{
		base.Awake();

		// Set options
		switch (I2.Loc.LocalizationManager.CurrentLanguage)
		{
			// Dropdown indexes don't follow the case order here: Spanish is 2 and Italian is 3,
			// matching LanguageSelect. A language not listed leaves the dropdown as it was.
			case "English":
				dropdown.value = 0;
				break;
			
			case "German":
				dropdown.value = 1;
				break;
			
			case "Italian":
				dropdown.value = 3;
				break;
			
			case "Spanish":
				dropdown.value = 2;
				break;
			
			case "French":
				dropdown.value = 4;
				break;
			
			case "Portuguese":
				dropdown.value = 5;
				break;
			
			case "Turkish":
				dropdown.value = 6;
				break;
			
			case "Russian":
				dropdown.value = 7;
				break;
			
			case "Latvian":
				dropdown.value = 8;
				break;
			
			case "Polish":
				dropdown.value = 9;
				break;
			
			case "Japanese":
				dropdown.value = 10;
				break;
			
		}
			
		sound.isOn = GameManager.Instance().useSound;
		music.isOn = GameManager.Instance().useMusic;
		highQuality.isOn = GameManager.Instance().useShadows;
		quality.value = (int)GameManager.Instance().quality;
		everyplay.isOn = GameManager.Instance().useEveryPlay;
		normalSteer.isOn = !GameManager.Instance().alternativeSteering;
		alternativeSteer.isOn = GameManager.Instance().alternativeSteering;

		// Calling the setters directly applies the loaded state, so mute state, shadows and the
		// quality label are in place as the pop-up opens. Steering is only shown, not re-applied.
		SetQuality(quality.value);
		SetMusic(music.isOn);
		SetSound(sound.isOn);
		SetHQ(highQuality.isOn);
		SetEveryplay(everyplay.isOn);

	}

	public override void Start()
	{
		base.Start();
	}

	public override void Update()
	{
		base.Update();
	}

	/// <summary>
	/// Maps a dropdown index back to a language name and must stay the inverse of Awake's switch;
	/// for example, 3 selects Italian. An index outside 0 to 10 changes nothing.
	/// </summary>
	public void LanguageSelect(int pValue)
	{
		switch (pValue)
		{
			case 0:
				I2.Loc.LocalizationManager.CurrentLanguage = "English";
				break;
			
			case 1:
				I2.Loc.LocalizationManager.CurrentLanguage = "German";
				break;
			
			case 2:
				I2.Loc.LocalizationManager.CurrentLanguage = "Spanish";
				break;
			
			case 3:
				I2.Loc.LocalizationManager.CurrentLanguage = "Italian";
				break;
			
			case 4:
				I2.Loc.LocalizationManager.CurrentLanguage = "French";
				break;
			
			case 5:
				I2.Loc.LocalizationManager.CurrentLanguage = "Portuguese";
				break;
			
			case 6:
				I2.Loc.LocalizationManager.CurrentLanguage = "Turkish";
				break;
			
			case 7:
				I2.Loc.LocalizationManager.CurrentLanguage = "Russian";
				break;
			
			case 8:
				I2.Loc.LocalizationManager.CurrentLanguage = "Latvian";
				break;
			
			case 9:
				I2.Loc.LocalizationManager.CurrentLanguage = "Polish";
				break;
			
			case 10:
				I2.Loc.LocalizationManager.CurrentLanguage = "Japanese";
				break;
			
		}
	}
	
	/// <summary>
	/// The slider value is cast to QUALITY. Only the exact values 0 to 3 get a translated label, so
	/// 2 shows QUALITY_HIGH, while any other value leaves the label empty.
	/// </summary>
	public void SetQuality(float pValue)
	{
		GameManager.Instance().SetHQ((QUALITY) pValue);

		string label = string.Empty;
		if (pValue == 0)
		{
			label = I2.Loc.LocalizationManager.GetTermTranslation("QUALITY_LOW");
		}
		if (pValue == 1)
		{
			label = I2.Loc.LocalizationManager.GetTermTranslation("QUALITY_NORMAL");
		}
		if (pValue == 2)
		{
			label = I2.Loc.LocalizationManager.GetTermTranslation("QUALITY_HIGH");
		}
		if (pValue == 3)
		{
			label = I2.Loc.LocalizationManager.GetTermTranslation("QUALITY_VERYHIGH");
		}
			
		qualityTextUI.text = label;
	}

	public void OnModifyLoc()
	{
	}
	
	public void SetHQ(bool pValue)
	{
		GameManager.Instance().SetShadows(pValue);
	}

	public void SetEveryplay(bool pValue)
	{
		GameManager.Instance().SetEveryplay(pValue);
	}
	
	public void SetMusic(bool pValue)
	{
		GameManager.Instance().SetMusic(pValue);

		// Music mutes or unmutes the whole playlist, while sound below touches only the "SFX" bus.
		if (pValue)
		{
			MasterAudio.UnmutePlaylist();
		}
		else
		{
			MasterAudio.MutePlaylist();
		}
	}

	public void SetSound(bool pValue)
	{
		GameManager.Instance().SetSound(pValue);
		
		if (pValue)
		{
			MasterAudio.UnmuteBus("SFX");
		}
		else
		{
			MasterAudio.MuteBus("SFX");
		}
	}
	
	/// <summary>
	/// Turning normal steering on switches the alternative toggle off and stores
	/// alternativeSteering as false; SetAlternativeSteer does the reverse.
	/// </summary>
	public void SetNormalSteer(bool pValue)
	{
		alternativeSteer.isOn = !pValue;
		GameManager.Instance().SetAlternativeSteering(!pValue);
	}

	public void SetAlternativeSteer(bool pValue)
	{
		normalSteer.isOn = !pValue;
		GameManager.Instance().SetAlternativeSteering(pValue);
	}
}
