/*
 * Builds the settings window by growing rects downward: a graphics box with resolution and quality
 * radio groups and a shadows toggle, two volume sliders, a gore toggle and a control-settings
 * panel on the left. Changing resolution, quality or shadows writes GUIMySettings and reloads the
 * "Menu" level so the change applies. Volume and gore changes are only written to GUIMySettings.
 */
using UnityEngine;


public class GUIWindowSettings : GUIWindowBase
{
	private GUIMyCheckButton m_goreCheck;
	private GUIMyCheckButton m_shadowsCheck;

	public GUIWindowSettings(GUIBase parent) : base(parent)
    {
		Rebuild();
	}
	
	public override void Rebuild()
	{
		base.Rebuild();
		
		ClearElements();
		
		AddWindowTitle("Settings");
		
		// Resolution
		Rect block = UtilityGUI.GetButtonRect(0);
		// 30 units for the heading plus 90 for three 30-unit resolution rows. The box grows by
		// another 90 for the quality rows further down.
		block.yMax = block.yMin + 30 + 90;
		GUIMyBox tmpBox = new GUIMyBox( block, "Graphics", "BoxWithHeading");
		tmpBox.AddHeadline( 22f, 2f, 10f );
		AddElement(tmpBox);
		
		Rect innerButtonRect = new Rect(block.xMin + 10, block.yMin + 30, block.width - 20, 30);
		GUIMyRadioButtonContainer radioRes = new GUIMyRadioButtonContainer();
		radioRes.Add(new GUIMyCheckButton(innerButtonRect, GUIConst.Resolution.LOW_STRING, delegate() { ResolutionCheckButtonClick( 0 ); }, GUIMySettings.ScreenResolution == 0));
		innerButtonRect.y += innerButtonRect.height;
		radioRes.Add(new GUIMyCheckButton(innerButtonRect, GUIConst.Resolution.MED_STRING, delegate() { ResolutionCheckButtonClick( 1 ); }, GUIMySettings.ScreenResolution == 1));
		innerButtonRect.y += innerButtonRect.height;
		radioRes.Add(new GUIMyCheckButton(innerButtonRect, GUIConst.Resolution.HIGH_STRING, delegate() { ResolutionCheckButtonClick( 2 ); }, GUIMySettings.ScreenResolution == 2));
		innerButtonRect.y += innerButtonRect.height;
		
		AddElement(radioRes);
		
		block.yMax += 90;
		tmpBox.rect = block;
		
		GUIMyRadioButtonContainer radioQuality = new GUIMyRadioButtonContainer();
		radioQuality.Add(new GUIMyCheckButton(innerButtonRect, "Low", delegate() { QualityCheckButtonClick( 0 ); }, GUIMySettings.Quality == 0));
		innerButtonRect.y += innerButtonRect.height;
		radioQuality.Add(new GUIMyCheckButton(innerButtonRect, "Medium", delegate() { QualityCheckButtonClick( 1 ); }, GUIMySettings.Quality == 1));
		innerButtonRect.y += innerButtonRect.height;
		// High is shrunk to 45% of the row width so Shadows can share its row. Shadows starts
		// where High ends and is 0.6 of the original row width (0.45 × 1.3333334).
		innerButtonRect.width *= 0.45f;
		radioQuality.Add(new GUIMyCheckButton(innerButtonRect, "High", delegate() { QualityCheckButtonClick( 2 ); }, GUIMySettings.Quality == 2));
		AddElement(radioQuality);
		
		// shadows checkbox next to the high quality option
		innerButtonRect.x += innerButtonRect.width;
		innerButtonRect.width *= 1.3333334f;
		m_shadowsCheck = new GUIMyCheckButton(innerButtonRect, "Shadows", ShadowsCheckButtonClick, GUIMySettings.IsShadowsEnabled );
		// The shadows toggle is only usable at High quality.
		m_shadowsCheck.isActive = GUIMySettings.Quality == 2;
		AddElement( m_shadowsCheck );
		
		// Sound
		Rect nextBlock = new Rect(block);
		nextBlock.yMin = nextBlock.yMax + 5;
		nextBlock.yMax = nextBlock.yMin + 30 + 40;
		tmpBox = new GUIMyBox( nextBlock, "General Volume", "BoxWithHeading");
		tmpBox.AddHeadline( 22f, 2f, 10f );
		AddElement(tmpBox);
		
		Rect innerSoundRect = new Rect(nextBlock.xMin + 10, nextBlock.yMin + 30, 145, 40);
		GUIMySlider sfxSoundSlider = new GUIMySlider(innerSoundRect, "Volume", delegate(float newValue) { SFXSoundSliderClick(newValue); }, GUIMySettings.Volume);
		AddElement(sfxSoundSlider);
		
		nextBlock = new Rect(nextBlock);
		nextBlock.yMin = nextBlock.yMax + 5;
		nextBlock.yMax = nextBlock.yMin + 30 + 40;
		tmpBox = new GUIMyBox( nextBlock, "Music Volume", "BoxWithHeading");
		tmpBox.AddHeadline( 22f, 2f, 10f );
		AddElement(tmpBox);
		
		Rect innerMusicRect = new Rect(nextBlock.xMin + 10, nextBlock.yMin + 30, 145, 40);
		GUIMySlider musicSoundSlider = new GUIMySlider(innerMusicRect, "Volume", delegate(float newValue) { MusicSoundSliderClick(newValue); }, GUIMySettings.VolumeMusic);
		AddElement(musicSoundSlider);
		
		// Gore On/Off
		Rect goreBlock = new Rect(nextBlock);
		goreBlock.yMin = goreBlock.yMax + 5;
		goreBlock.yMax = goreBlock.yMin + 30 + 30;
		
		// If the gore box would come within 5 units of the back button, it moves one column to the
		// left and stretches down to the back button's bottom edge.
		if( goreBlock.yMax + 5 > GUIConst.Rects.BACK_BUTTON.yMin )
		{
			goreBlock.x -= goreBlock.width + 10;
			goreBlock.yMax = GUIConst.Rects.BACK_BUTTON.yMax;
		}
		
		tmpBox = new GUIMyBox( goreBlock, "Gore On/Off", "BoxWithHeading");
		tmpBox.AddHeadline( 22f, 2f, 10f );
		AddElement(tmpBox);
		
		Rect goreCheckRect = new Rect(goreBlock.xMin + 10, goreBlock.yMin + 30, 145, 30);
		
		m_goreCheck = new GUIMyCheckButton(goreCheckRect, "enabled", GoreCheckClick);
		m_goreCheck.IsChecked = GUIMySettings.IsGoreEnabled;
		AddElement(m_goreCheck);

		Rect controlSetupRect = new Rect();
		controlSetupRect.yMin = GUIConst.MF_HEADING_TEX_RECT.yMax + 10;
		controlSetupRect.yMax = nextBlock.yMax;
		// The control panel runs from below the heading to the bottom of the music box. If that is
		// under 230 units tall and the gore box stayed in the same column, it extends to the gore
		// box's bottom. Horizontally it spans from x = 10 to 10 units left of the settings column.
		if( controlSetupRect.height < 230 && goreBlock.xMin == nextBlock.xMin ) 
		{
			controlSetupRect.yMax = goreBlock.yMax;
		}
		controlSetupRect.xMin = 10;
		controlSetupRect.xMax = nextBlock.xMin - 10;
		AddElement(new GUIMyControlSettingsMobile(controlSetupRect, true));

		
		// Back
		AddElement(new GUIMyButton(GUIConst.Rects.BACK_BUTTON, "Back", delegate { OnBackButtonClick(GUIWindowType.MAIN); }));
		
		// Set settings
		AudioListener.volume = GUIMySettings.Volume;
	}
	
	public void ResolutionCheckButtonClick( int resolutionLevel )
	{
		// The level reloads only on an actual change, so clicking the already selected option does
		// nothing.
		if (GUIMySettings.ScreenResolution != resolutionLevel)
		{
			GUIMySettings.ScreenResolution = resolutionLevel;
			PlayerInput.Destroy();
			m_parent.LoadLevel("Menu");
		}
	}
	
	public void QualityCheckButtonClick( int qualityLevel )
	{
		if (GUIMySettings.Quality != qualityLevel)
		{
			GUIMySettings.Quality = qualityLevel;
			m_parent.LoadLevel("Menu");
		}
	}
	
	public void ShadowsCheckButtonClick()
	{
		// The handler reads IsChecked after the toggle and compares it with the stored value,
		// reloading only when they differ.
		if( GUIMySettings.IsShadowsEnabled != m_shadowsCheck.IsChecked ) 
		{
			GUIMySettings.IsShadowsEnabled = m_shadowsCheck.IsChecked;
			m_parent.LoadLevel("Menu");
		}
	}
	
	public void SFXSoundSliderClick(float nextValue)
	{
		GUIMySettings.Volume = nextValue;
	}
	
	public void MusicSoundSliderClick(float nextValue)
	{
		GUIMySettings.VolumeMusic = nextValue;	
	}
	
	public void GoreCheckClick()
	{
		GUIMySettings.IsGoreEnabled = m_goreCheck.IsChecked;	
	}
}
