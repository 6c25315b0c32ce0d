/*
 * Runs the in-game HUD. Its camera stays at depth -2 until the run passes 8 metres; after that the
 * HUD shows distance and coins, toggles the pause button and handles Escape. The weapon and
 * power-up gauges each use up to 20 line objects: setNumWeapons or setNumPowerUps set them at
 * once, while initNumWeapons or initNumPowerUps start a half-second fill that Update plays out.
 * setWeapon and setPowerUp choose the visible icon. Update copies the active weapon icon onto the
 * shoot button and places that button on the side given by ControlsOrientation.
 */
using UnityEngine;

public class HUD : MonoBehaviour
{
	public Camera hudCam;
	public UILabel distance;
	public UILabel diamonds;
	public GameObject[] weaponLines;
	public GameObject[] powerUpsLines;
	public GameObject iconEmptyWeapons;
	public GameObject iconBow;
	public GameObject iconSpear;
	public GameObject iconTomahawk;
	public GameObject iconTorch;
	public GameObject iconEmptyPowerUps;
	public GameObject iconLeaf;
	public GameObject iconRock;
	public GameObject iconTurbo;
	public GameObject iconMagnet;
	public GameObject pause;
	public GameObject btnPause;
	public UIAnchor anchorShoot;
	public GameObject btnShoot;
	public GameObject btnIconTomahawk;
	public GameObject btnIconTorch;
	public GameObject btnIconBow;
	public GameObject btnIconSpear;

	/// <summary>
	/// Line count the running weapon fill animation is heading for.
	/// </summary>
	private int initWeapons;
	private int initPowerUps;
	/// <summary>
	/// Last line index switched on by the fill, -1 right after initNumWeapons.
	/// </summary>
	private int lastNumWeapons;
	private int lastNumPowerUps;
	/// <summary>
	/// Seconds left in the weapon fill; while positive, setNumWeapons does nothing.
	/// </summary>
	private float incTimeWeapons;
	private float incTimePowerUps;
	/// <summary>
	/// Becomes true past 8 m and is never set back to false in this class.
	/// </summary>
	private bool activeHUD;

	/// <summary>
	/// Starts behind cameras of higher depth; Update raises it to 0 once the run passes 8 m.
	/// </summary>
	void Start()
	{
		hudCam.depth = -2;
	}
	
	void Update()
	{
		this.GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("SFXVolume");
		
		// The frame that crosses 8 m only raises the camera; the labels update from the next frame
		// on.
		if (GameStats.currentMeters > 8)
		{
			if (!activeHUD)
			{
				activeHUD = true;
				hudCam.depth = 0;
			}
			else
			{
				distance.text = "" + GameStats.currentMeters + "m";
				diamonds.text = "" + GameStats.coins;
			}
		}
		
		if (activeHUD)
		{
			// The pause button is hidden while dying or paused, and Escape pauses only while the
			// button is shown.
			if (GameStats.state == PlayerState.Dying || GameStats.pause)
			{
				NGUITools.SetActive(btnPause, false);
			}
			else
			{
				NGUITools.SetActive(btnPause, true);
			
				if (Input.GetKeyDown(KeyCode.Escape))
				{
					Click("ButtonPause");
				}
			}
		}
		
		// Fill animation over 0.5 s: numLine grows from about -initWeapons up to the last line,
		// initWeapons - 1, even when a frame jumps past it. Example
		// with initWeapons 10 and 0.3 s left: ceil((1 - 0.6) * 10) = 4, so lines 0 to 4 are on.
		// Only the second half of the window yields indices in 0..initWeapons-1.
		if (incTimeWeapons > 0)
		{
			int numLine = Mathf.Min((int)Mathf.Ceil((1 - 2 * incTimeWeapons) * initWeapons), initWeapons - 1);
			
			if (numLine >= 0 && numLine < initWeapons && lastNumWeapons != numLine)
			{
				// When a frame jumps more than one line ahead, this loop switches on the skipped
				// lines before numLine itself.
				if (lastNumWeapons+1 < numLine) 
				{
					do
					{
						weaponLines[lastNumWeapons].SetActive(true);
						lastNumWeapons++;
					}while(lastNumWeapons <= numLine);
				}
				
				lastNumWeapons = numLine;
				weaponLines[numLine].SetActive(true);
			}
			
			// Scaled delta time, so the fill halts while the game is paused at timeScale 0.
			incTimeWeapons -= Time.deltaTime;
		}
		
		// Same fill scheme as the weapon gauge, driven by initPowerUps and lastNumPowerUps.
		if (incTimePowerUps > 0)
		{
			int numLine = Mathf.Min((int)Mathf.Ceil((1 - 2 * incTimePowerUps) * initPowerUps), initPowerUps - 1);
			
			if (numLine >= 0 && numLine < initPowerUps && lastNumPowerUps != numLine)
			{
				if (lastNumPowerUps+1 < numLine) 
				{
					do
					{
						powerUpsLines[lastNumPowerUps].SetActive(true);
						lastNumPowerUps++;
					}while(lastNumPowerUps <= numLine);
				}
				
				lastNumPowerUps = numLine;
				powerUpsLines[numLine].SetActive(true);
			}
			
			incTimePowerUps -= Time.deltaTime;
		}
		
		// Value 1 anchors the shoot button bottom-right; any other value, including the
		// missing-key default 0, anchors it bottom-left. Either way it sits 0.12 in from that side
		// and 0.22 up.
		if (PlayerPrefs.GetInt("ControlsOrientation") == 1)
		{
			anchorShoot.side = UIAnchor.Side.BottomRight;
			anchorShoot.relativeOffset = new Vector2(-0.12f, 0.22f);
		}
		else
		{
			anchorShoot.side = UIAnchor.Side.BottomLeft;
			anchorShoot.relativeOffset = new Vector2(0.12f, 0.22f);
		}

		// The shoot button appears only for the four throwable weapons; setWeapon leaves at most
		// one of these icons on, and the branch below copies it onto the button.
		if (iconTomahawk.activeSelf || iconSpear.activeSelf || iconBow.activeSelf || iconTorch.activeSelf) 
		{
			btnShoot.SetActive(true);
			
			if (iconTomahawk.activeSelf) 
			{
				btnIconBow.SetActive(false);
				btnIconSpear.SetActive(false);
				btnIconTomahawk.SetActive(true);
				btnIconTorch.SetActive(false);
			} 
			else if (iconSpear.activeSelf) 
			{
				btnIconBow.SetActive(false);
				btnIconSpear.SetActive(true);
				btnIconTomahawk.SetActive(false);
				btnIconTorch.SetActive(false);
			} 
			else if (iconBow.activeSelf) 
			{
				btnIconBow.SetActive(true);
				btnIconSpear.SetActive(false);
				btnIconTomahawk.SetActive(false);
				btnIconTorch.SetActive(false);
			} 
			else if (iconTorch.activeSelf) 
			{
				btnIconBow.SetActive(false);
				btnIconSpear.SetActive(false);
				btnIconTomahawk.SetActive(false);
				btnIconTorch.SetActive(true);
			}
		} 
		else 
		{
			btnShoot.SetActive(false);
		}
	}

	/// <summary>
	/// Sets timeScale to 0, which also freezes the gauge fills; nothing in this class sets the
	/// scale back.
	/// </summary>
	private void Click(string btn)
	{
		switch (btn) 
		{
			case "ButtonPause":
				GameStats.pause = true;
				Time.timeScale = 0;
				NGUITools.SetActive(pause, true);
				break;
		}
	}

	/// <summary>
	/// The timer is zeroed first because setNumWeapons does nothing while a fill is running.
	/// Clearing every line then lets the new half-second fill climb from -1 towards num.
	/// </summary>
	private void initNumWeapons(int num)
	{
		incTimeWeapons = 0;
		setNumWeapons(0);
		
		lastNumWeapons = -1;
		initWeapons = num;
		incTimeWeapons = 0.5f;
	}

	private void initNumPowerUps(int num)
	{
		incTimePowerUps = 0;
		setNumPowerUps(0);
		
		lastNumPowerUps = -1;
		initPowerUps = num;
		incTimePowerUps = 0.5f;
	}

	private void setNumWeapons(int num)
	{
		if (num >= 0 && num <= 20 && incTimeWeapons <= 0) 
		{
			for (int i = 0; i < 20; i++) 
			{
			  if (i < num) 
			  {
				weaponLines[i].SetActive(true);
			  } 
			  else 
			  {
				weaponLines[i].SetActive(false);
			  }
			}
		}
	}

	private void setNumPowerUps(int num)
	{
		if (num >= 0 && num <= 20 && incTimePowerUps <= 0) 
		{
			for (int i = 0; i < 20; i++) 
			{
			  if (i < num) 
			  {
				powerUpsLines[i].SetActive(true);
			  } 
			  else 
			  {
				powerUpsLines[i].SetActive(false);
			  }
			}
		}
	}

	/// <summary>
	/// Hides every weapon icon first so exactly one, or the empty icon for the cudgel, stays visible.
	/// </summary>
	private void setWeapon(Weapons weapon)
	{
		iconEmptyWeapons.SetActive(false);
		iconBow.SetActive(false);
		iconSpear.SetActive(false);
		iconTomahawk.SetActive(false);
		iconTorch.SetActive(false);
		
		// A value not listed here leaves every weapon icon hidden.
		switch (weapon) 
		{
			case Weapons.Tomahawk:
				iconTomahawk.SetActive(true);
				break;
				
			case Weapons.Spear:
				iconSpear.SetActive(true);
				break;
				
			case Weapons.Bow:
				iconBow.SetActive(true);
				break;
				
			case Weapons.Torch:
				iconTorch.SetActive(true);
				break;
				
			case Weapons.Cudgel:
				iconEmptyWeapons.SetActive(true);
				break;
		}
	}
	
	/// <summary>
	/// Same hide-all-then-show-one scheme as setWeapon, keyed by player type name; an unknown name
	/// leaves every power-up icon hidden.
	/// </summary>
	private void setPowerUp(string playerType)
	{
		iconEmptyPowerUps.SetActive(false);
		iconLeaf.SetActive(false);
		iconRock.SetActive(false);
		iconTurbo.SetActive(false);
		iconMagnet.SetActive(false);
		
		switch (playerType) 
		{
			case "Default":
				iconEmptyPowerUps.SetActive(true);
				break;
				
			case "Fly":
				iconLeaf.SetActive(true);
				break;
				
			case "RollingRock":
				iconRock.SetActive(true);
				break;
				
			case "Turbo":
				iconTurbo.SetActive(true);
				break;
				
			case "Magnet":
				iconMagnet.SetActive(true);
				break;
		}
	}	
}
