/*
 * Runs the main game screen's pause overlay, the per-player radial build menus, keyboard
 * shortcuts, the enemy projectile collision pass, nearest build-slot tracking and tier-one tower
 * construction. All of these share state through GameGlobals.Globals. UpdateClosestPlayerObject
 * writes mActiveBuildSlot and mClosestPlayerObject. ProcessInput reads that slot and its tower's
 * tech level to choose which radial menu to open. The menus built in SetupRadialMenus call
 * BuildTier1Tower with the picked element index, and that method spends mResources and writes the
 * new tower into mTowers at the active slot. The setup methods must run before ProcessInput or
 * UpdateClosestPlayerObject, because both read the menu fields without null checks.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using LorlaRix.Sensor;
using LorlaRix.GUI;
using LorlaRix;
using SwarmClasses;
using GameGlobals;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.GamerServices;
#endregion
namespace Swarm
{
	public partial class MainGameScreen : LorlaRix.Screen
	{
		#region Pausing/Resuming Methods

		/// <summary>
		/// Shorthand for pausing with the full controller overlay shown, including the menu button
		/// and the Start/Resume prompt.
		/// </summary>
		public void Pause()
		{
			Pause(true);
		}

		/// <summary>
		/// Always sets the global pause flag. When bShowControlScreen is false, the overlay faders
		/// and labels are left as they are, so the game freezes with nothing new drawn. It clears
		/// bControlPopUpActive so that a pause coming after PauseAndShowControlDialog is treated as
		/// a normal pause and not as the control pop-up.
		/// </summary>
		public void Pause(bool bShowControlScreen)
		{
			bControlPopUpActive = false;
				
			// Flag the game as paused
			GameGlobals.Globals.bIsPaused = true;

			if (bShowControlScreen)
			{
				// Each fader in mPauseFaders is faded in, so the whole overlay appears together.
				// Resume fades the same list out.
				for (int cIndex = 0; cIndex < mPauseFaders.Count; cIndex++)

				{
					ControlFader cFader = mPauseFaders[cIndex];
					cFader.FadeIn();
				}

				// Show menu button
				mCtrlPause_MenuButton.BackColor = new Color(255, 255, 255, 255);
				// Opaque white reverses the fully transparent black that PauseAndShowControlDialog
				// sets on these same controls. Without this, the menu button would stay invisible
				// after the control dialog had been shown once.
				mLblPause_Back.ForeColor = new Color(255, 255, 255, 255);

				// Show main menu text
				mLblPause_MainMenu.ForeColor = new Color(255, 255, 255, 255);

				// Show start button
				mCtrlPause_ResumeButton.BackTexture = LorlaRix.GameCore.mContent.Load<Texture2D>("Content\\Textures\\Controller Buttons\\button_start");
				// These texts and the button_start texture restore the normal resume prompt.
				// PauseAndShowControlDialog swaps in "Press"/"Continue" and button_a.
				mLblPause_Start.Text = "Start";
				mLblPause_ResumeGame.Text = "Resume";
			}
		}

		/// <summary>
		/// Shorthand for unpausing and fading the overlay out.
		/// </summary>
		public void Resume()
		{
			Resume(true);
		}

		/// <summary>
		/// Clears the global pause flag in every case. The overlay is faded out only when
		/// bHideControllerScreen is true, so passing false resumes play with the overlay still
		/// showing.
		/// </summary>
		public void Resume( bool bHideControllerScreen)
		{
			// Flag the game as no longer paused
			GameGlobals.Globals.bIsPaused = false;

			if (bHideControllerScreen)
			{
				for (int cIndex = 0; cIndex < mPauseFaders.Count; cIndex++)

				{
					ControlFader cFader = mPauseFaders[cIndex];
					cFader.FadeOut();
				}
			}
		}

		/// <summary>
		/// Pauses the game and shows the same overlay as Pause, but set up as a control-help
		/// pop-up. bControlPopUpActive is set to true, the menu button and its labels are made
		/// transparent, and the resume prompt becomes "Press A / Continue".
		/// </summary>
		public void PauseAndShowControlDialog()
		{
			bControlPopUpActive = true;

			// Flag the game as paused
			GameGlobals.Globals.bIsPaused = true;

			for (int cIndex = 0; cIndex < mPauseFaders.Count; cIndex++)
			{
				ControlFader cFader = mPauseFaders[cIndex];
				cFader.FadeIn();
			}

			// Hide the menu button
			mCtrlPause_MenuButton.BackColor = new Color(0, 0, 0, 0);
			mLblPause_Back.ForeColor = new Color(0, 0, 0, 0);

			// Hide the menu label text
			mLblPause_MainMenu.ForeColor = new Color(0, 0, 0, 0);

			// Show A button
			mCtrlPause_ResumeButton.BackTexture = LorlaRix.GameCore.mContent.Load<Texture2D>("Content\\Textures\\Controller Buttons\\button_a");
			mLblPause_Start.Text = "Press";
			mLblPause_ResumeGame.Text = "Continue";
		}
				
		#endregion

		#region Input handling
		/// <summary>
		/// Handles input for opening and closing the radial build menus.
		/// </summary>
		public void ProcessInput(GameTime gameTime)
		{
			// Handle radial menu open requests
			if (Globals.mPlayer.bIsAlive == true)
			{
				// Player 1 can open menus with the A button on their pad or with Enter on the
				// keyboard. Player 2 below only has the A button. Because B is checked in an
				// else-if, pressing A and B in the same frame counts only as A.
				if (SensorXNAGamePad.WasAJustPressed(GameGlobals.Globals.mPlayer.mPlayerIndex) ||
					SensorXNAKeyboard.WasKeyJustPressed(Keys.Enter))
				{
					// A menu opens only when both tiers are closed and a build slot is active. An
					// empty slot or a Level1 tower opens tier 1, a Level2 tower opens tier 2, and
					// any other tech level opens nothing.
					if (mTier1RadialMenu.IsClosed && mTier2RadialMenu.IsClosed &&
						GameGlobals.Globals.mActiveBuildSlot != -1)
					{
						// build first tier tower if not already on a slot
						if (GameGlobals.Globals.mTowers[GameGlobals.Globals.mActiveBuildSlot] == null ||
							GameGlobals.Globals.mTowers[GameGlobals.Globals.mActiveBuildSlot].mTechLevel == TowerBase.TechLevel.Level1)
						{
							mTier1RadialMenu.Open();
						}
						// we are already on a slot, so build second upgrade level
						else if (GameGlobals.Globals.mTowers[GameGlobals.Globals.mActiveBuildSlot].mTechLevel == TowerBase.TechLevel.Level2)
						{
							mTier2RadialMenu.Open();
						}
					}
				}
				else if (SensorXNAGamePad.WasBJustPressed(GameGlobals.Globals.mPlayer.mPlayerIndex))
				{
					// B closes whichever tier menu is opened. The checks are separate, so if both
					// tiers happen to be open, both are closed.
					if (mTier1RadialMenu.IsOpened)
					{
						mTier1RadialMenu.Close();
					}
					if (mTier2RadialMenu.IsOpened)
					{
						mTier2RadialMenu.Close();
					}
				}
			}

			// Handle Player 2
			if (Globals.mPlayer2 != null && Globals.mPlayer2.bIsAlive == true)
			{
				// Same logic as player 1, but it reads the player-2 slot mActiveBuildSlot2 and the
				// player-2 menus. Both players index the same shared mTowers array.
				if (SensorXNAGamePad.WasAJustPressed(GameGlobals.Globals.mPlayer2.mPlayerIndex))
				{
					if (mTier1RadialMenu2.IsClosed && mTier2RadialMenu2.IsClosed &&
						GameGlobals.Globals.mActiveBuildSlot2 != -1)
					{
						// build first tier tower if not already on a slot
						if (GameGlobals.Globals.mTowers[GameGlobals.Globals.mActiveBuildSlot2] == null ||
							GameGlobals.Globals.mTowers[GameGlobals.Globals.mActiveBuildSlot2].mTechLevel == TowerBase.TechLevel.Level1)
						{
							mTier1RadialMenu2.Open();
						}
						// we are already on a slot, so build second upgrade level
						else if (GameGlobals.Globals.mTowers[GameGlobals.Globals.mActiveBuildSlot2].mTechLevel == TowerBase.TechLevel.Level2)
						{
							mTier2RadialMenu2.Open();
						}
					}
				}
				else if (SensorXNAGamePad.WasBJustPressed(GameGlobals.Globals.mPlayer2.mPlayerIndex))
				{
					// Only menus in the opened state are closed. A menu that is still opening is
					// left alone.
					if (mTier1RadialMenu2.IsOpened)
					{
						mTier1RadialMenu2.Close();
					}
					if (mTier2RadialMenu2.IsOpened)
					{
						mTier2RadialMenu2.Close();
					}
				}
			}
		}

		/// <summary>
		/// Processes key presses forwarded to this screen.
		/// </summary>
		public override bool ProcessKeyboard(KeyboardEvent keyboardEvent, Keys key)
		{
			// If the event was handled by the screens base code, that is processing
			// specific keys like TAB, return true (was handled)
			if (base.ProcessKeyboard(keyboardEvent, key) == true)
			{
				// When the base screen consumes the key, none of the key handling below runs.
				return true;
			}

			// --------------- KEYBOARD EVENTS ---------------
			if (keyboardEvent == KeyboardEvent.KeyDown)
			{
				// Process key press M -- mute
				if (key == Keys.M)
				{
					// only toggle if M was also the last key pressed
					if (SensorXNAKeyboard.LastKeyPressed == Keys.M)
					{
						// The mute flag flips only when SensorXNAKeyboard.LastKeyPressed also
						// reports M. The volume change acts on the whole "Default" audio category:
						// 0 when muted, 1 when not.
						GameGlobals.Globals.bSoundMuted = !GameGlobals.Globals.bSoundMuted;

						if (GameGlobals.Globals.bSoundMuted == true)
						{
							AudioCategory aCategory = GameCore.mAudioEngine.GetCategory("Default");
							aCategory.SetVolume(0f);
						}
						else
						{
							AudioCategory aCategory = GameCore.mAudioEngine.GetCategory("Default");
							aCategory.SetVolume(1f);
						}
					}
				}
				// Process key press O -- toggle bounding spheres (for debugging)
				else if (key == Keys.O)
				{
					GameGlobals.Globals.bDrawBoundingSpheres = !GameGlobals.Globals.bDrawBoundingSpheres;
				}
				else if (key == Keys.Left)
				{
					// Each arrow key moves a pair of opposite pixel-frame edges by one in opposite
					// directions. For example, Left lowers mPixelFrameLeft by 1 and raises
					// mPixelFrameRight by 1. Each press changes both values, and nothing here
					// limits how far they go.
					mPixelFrameLeft -= 1;
					mPixelFrameRight += 1;
				}
				else if (key == Keys.Right)
				{
					mPixelFrameLeft += 1;
					mPixelFrameRight -= 1;
				}
				else if (key == Keys.Up)
				{
					mPixelFrameTop -= 1;
					mPixelFrameBottom += 1;
				}
				else if (key == Keys.Down)
				{
					mPixelFrameTop += 1;
					mPixelFrameBottom -= 1;
				}
				else if(key == Keys.B)
				{
					bDrawBounds = !bDrawBounds;
				}
				/////////////////////////////////////
				// Debugging key presses
				////////////////////////////////////
				else
				{
					try
					{
						// Removes the first character of the key name, so number-row keys such as
						// Keys.D3 give "D3" and then "3". Names that leave no integer, such as "A"
						// giving an empty string, make int.Parse throw. The empty catch swallows
						// that, so those keys do nothing.
						string sKey = key.ToString();
						sKey = sKey.Substring(1);

						int iKey = int.Parse(sKey);
						if (iKey >= 1 && iKey <= 4)
						{
							// Keys 1–4 map in reverse onto radial element indices: D1 gives index
							// 4 (the machine gun) and D4 gives index 1. The angle is passed as 0.
							// This goes through the same checks as a menu pick.
							BuildTier1Tower(5 - iKey, 0f);
						}
						else if (iKey >= 5 && iKey <= 8)
						{
							// Keys 5–8 map the same reversed way onto the tier-two builder: D5
							// gives index 4 and D8 gives index 1.
							BuildTier2Tower(9 - iKey, 0f);
						}
					}
					catch
					{

					}
				}
			}
			// Every key that reaches this point is reported as handled, including keys that
			// matched nothing.
			return true;
		}

		/// <summary>
		/// Handles MouseEvents forwarded to this screen.
		/// </summary>
		public override bool ProcessMouse(MouseEvent mouseEvent, MouseButtons mouseButton)
		{
			// If the event was handled by the screens base code, return true
			if (base.ProcessMouse(mouseEvent, mouseButton) == true)
			{
				return true;
			}

			if (mouseEvent == MouseEvent.MouseButtonDown)
			{
			}

			// Every mouse event is reported as handled, whether or not the base screen used it.
			return true;
		}
		#endregion

		#region Collision handling

		/// <summary>
		/// Processes pending collisions.
		/// </summary>
		public void ProcessCollisions()
		{
			// The collision-check counter starts again from zero on each pass.
			Globals.mNumCollisionChecks = 0;

			// Checks collisions between enemy projectiles and player objects
			foreach (Projectile pProjectile in ProjectileManager.mActiveEnemyProjectiles)
			{
				// If pProjectile is active and is currently on the players half
				if (pProjectile.bIsAlive && pProjectile.mPosition.Y <= 30f)
				{
					// Only projectiles that are alive and at Y ≤ 30 are tested. Projectiles above
					// that line skip the player objects entirely.
					bool bHandled = false;
					for (int i = 0; i < Globals.mPlayerObjects.Count; i++) // Give projectiles a chance to collide on each player object
					{
						if (!bHandled)
						{
							Damageable collidableObject = Globals.mPlayerObjects[i];
							// NapalmFire is matched by exact runtime type, so subclasses of it do
							// not match. A napalm projectile is tested against every player object
							// even after a hit. Any other projectile stops being tested once
							// CollideWithDamageableObject returns true, so it affects at most the
							// first object it hits, in list order.
							if (pProjectile.GetType() == typeof(NapalmFire))
							{
								pProjectile.CollideWithDamageableObject(collidableObject);
							}
							else
							{
								bHandled = pProjectile.CollideWithDamageableObject(collidableObject);
							}

						}
					}
				}
			}

			// Enemy-side collisions are handed off after the player-side pass.
			EnemyManager.ProcessCollisions();
		}
		#endregion

		#region Object update methods

		/// <summary>
		/// Discovers which player-owned object is closest to the player.
		/// </summary>
		public int UpdateClosestPlayerObject()
		{
			// While either tier menu is opening or opened, the method returns -1 and does not
			// touch the active slot or closest object. This keeps the slot the open menu will
			// build on fixed even if the player moves. On the normal path it returns 0.
			if (mTier1RadialMenu.IsOpened || mTier1RadialMenu.IsOpening || mTier2RadialMenu.IsOpened || mTier2RadialMenu.IsOpening)
				return -1;

			// Distance is measured only on the X axis. With a strict "<" comparison, the lower
			// index wins a tie. For example, with the player at X=100 and slots at 80 and 130, the
			// gaps are 20 and 30, so slot 0 becomes active. A factory at 95 would then win with a
			// gap of 5.
			float fMinDistance = float.MaxValue;
			int iFoundIndex = 0;
			for (int i = 0; i < Globals.mBuildSlots.Length; i++)
			{
				float fXDiff = Math.Abs(Globals.mPlayer.mPosition.X - Globals.mBuildSlots[i].mPosition.X);
				// The active slot and closest object are written during the scan, so they end up
				// describing the nearest slot. If mBuildSlots is empty, both keep their previous
				// values.
				if (fXDiff < fMinDistance)
				{
					fMinDistance = fXDiff;
					Globals.mActiveBuildSlot = i;

					// Update our mClosestPlayerObject variable
					if (Globals.mTowers[Globals.mActiveBuildSlot] != null)
					{
						Globals.mClosestPlayerObject = Globals.mTowers[Globals.mActiveBuildSlot];
					}
					else
					{
						Globals.mClosestPlayerObject = null;
					}
				}

			}

			// Check Factories
			for (int i = 0; i < Globals.mFactories.Length; i++)
			{
				if (Globals.mFactories[i] == null)
					continue;

				float fXDiff = Math.Abs(Globals.mPlayer.mPosition.X - Globals.mFactories[i].mPosition.X);
				if (fXDiff < fMinDistance && Globals.mFactories[i] != null)
				{
					fMinDistance = fXDiff;

					// A factory closer than every slot clears the active slot to -1. This stops
					// ProcessInput from opening build menus and stops BuildTier1Tower from
					// building while the factory is the nearest object.
					Globals.mActiveBuildSlot = -1;

					// Update our mClosestPlayerObject variable
					Globals.mClosestPlayerObject = Globals.mFactories[i];
				}
			}

			return iFoundIndex;
		}

		/// <summary>
		/// Discovers which player-owned object is closest to the second player.
		/// </summary>
		public int UpdateClosestPlayer2Object()
		{
			// Player-2 version of the same search. It uses mPlayer2's position and writes
			// mActiveBuildSlot2 and mClosestPlayerObject2, gated on the player-2 menus. It reads
			// mPlayer2 without a null check, so it requires a second player.
			if (mTier1RadialMenu2.IsOpened || mTier1RadialMenu2.IsOpening || mTier2RadialMenu2.IsOpened || mTier2RadialMenu2.IsOpening)
				return -1;

			float fMinDistance = float.MaxValue;
			int iFoundIndex = 0;
			for (int i = 0; i < Globals.mBuildSlots.Length; i++)
			{
				float fXDiff = Math.Abs(Globals.mPlayer2.mPosition.X - Globals.mBuildSlots[i].mPosition.X);
				if (fXDiff < fMinDistance)
				{
					fMinDistance = fXDiff;
					Globals.mActiveBuildSlot2 = i;

					// Update our mClosestPlayerObject variable
					if (Globals.mTowers[Globals.mActiveBuildSlot2] != null)
					{
						Globals.mClosestPlayerObject2 = Globals.mTowers[Globals.mActiveBuildSlot2];
					}
					else
					{
						Globals.mClosestPlayerObject2 = null;
					}
				}
			}

			// Check Factories
			for (int i = 0; i < Globals.mFactories.Length; i++)
			{
				if (Globals.mFactories[i] == null)
					continue;

				float fXDiff = Math.Abs(Globals.mPlayer2.mPosition.X - Globals.mFactories[i].mPosition.X);
				if (fXDiff < fMinDistance && Globals.mFactories[i] != null)
				{
					fMinDistance = fXDiff;

					Globals.mActiveBuildSlot2 = -1;

					// Update our mClosestPlayerObject variable
					Globals.mClosestPlayerObject2 = Globals.mFactories[i];
				}
			}

			return iFoundIndex;
		}
		#endregion

		#region Radial Menu Controls

		/// <summary>
		/// The null checks create each menu only once. Repeated calls then update the element
		/// contents without subscribing the build handler a second time. The chosen element's index
		/// is what BuildTier1Tower later switches on.
		/// </summary>
		public void SetupRadialMenus()
		{
			if (mTier1RadialMenu == null)
			{
				mTier1RadialMenu = new RadialMenu(Globals.mPlayer, 65);
				mTier1RadialMenu.PositionOffset = new Vector3(0, 0, 0);
				mTier1RadialMenu.ButtonPressedEvent += new RadialMenuEventHandler(BuildTier1Tower);
			}

			if (mTier2RadialMenu == null)
			{
				mTier2RadialMenu = new RadialMenu(Globals.mPlayer, 65);
				mTier2RadialMenu.PositionOffset = new Vector3(0, 0, 0);
				mTier2RadialMenu.ButtonPressedEvent += new RadialMenuEventHandler(BuildTier2Tower);
			}

			// Element layout matches the cases in BuildTier1Tower. Index 4 is the machine gun at
			// 100. Indices 3, 2 and 1 show as locked technology. Index 0 is the red-labelled entry
			// that opens tier two. Indices 5–7 are hidden, so only five slots show. LoadContent is
			// called after each element's names are set.
			RadialMenu.RadialMenuElement[] rmTier1Tools = mTier1RadialMenu.MenuElements;

			rmTier1Tools[4].mTextureName = "Content\\Textures\\MachineGunTower";
			rmTier1Tools[4].mSelectedTextureName = "Content\\Textures\\MachineGunTowerSelect";
			rmTier1Tools[4].mTitle = "Machine Gun";
			rmTier1Tools[4].mBriefDescription = "Cost $" + 100f.ToString();
			rmTier1Tools[4].LoadContent();

			rmTier1Tools[3].mTextureName = "Content\\Textures\\locked";
			rmTier1Tools[3].mSelectedTextureName = "Content\\Textures\\LockedSelect";
			rmTier1Tools[3].mTitle = "Technology";
			rmTier1Tools[3].mBriefDescription = "Locked";
			rmTier1Tools[3].LoadContent();

			rmTier1Tools[2].mTextureName = "Content\\Textures\\locked";
			rmTier1Tools[2].mSelectedTextureName = "Content\\Textures\\LockedSelect";
			rmTier1Tools[2].mTitle = "Technology";
			rmTier1Tools[2].mBriefDescription = "Locked";
			rmTier1Tools[2].LoadContent();

			rmTier1Tools[1].mTextureName = "Content\\Textures\\locked";
			rmTier1Tools[1].mSelectedTextureName = "Content\\Textures\\LockedSelect";
			rmTier1Tools[1].mTitle = "Technology";
			rmTier1Tools[1].mBriefDescription = "Locked";
			rmTier1Tools[1].LoadContent();

			rmTier1Tools[0].mTextureName = "Content\\Textures\\locked";
			rmTier1Tools[0].mSelectedTextureName = "Content\\Textures\\LockedSelect";
			rmTier1Tools[0].mTitle = "Technology";
			rmTier1Tools[0].mBriefDescription = "Locked";
			rmTier1Tools[0].mBriefDescriptionColor = Color.Red;
			rmTier1Tools[0].LoadContent();

			rmTier1Tools[5].bIsVisible = false;
			rmTier1Tools[6].bIsVisible = false;
			rmTier1Tools[7].bIsVisible = false;

			// Setup next menu
			RadialMenu.RadialMenuElement[] rmTier2Tools = mTier2RadialMenu.MenuElements;

			rmTier2Tools[4].mTextureName = "Content\\Textures\\locked";
			rmTier2Tools[4].mSelectedTextureName = "Content\\Textures\\LockedSelect";
			rmTier2Tools[4].mTitle = "Technology";
			rmTier2Tools[4].mBriefDescription = "Locked";
			rmTier2Tools[4].LoadContent();

			rmTier2Tools[3].mTextureName = "Content\\Textures\\locked";
			rmTier2Tools[3].mSelectedTextureName = "Content\\Textures\\LockedSelect";
			rmTier2Tools[3].mTitle = "Technology";
			rmTier2Tools[3].mBriefDescription = "Locked";
			rmTier2Tools[3].LoadContent();

			rmTier2Tools[2].mTextureName = "Content\\Textures\\locked";
			rmTier2Tools[2].mSelectedTextureName = "Content\\Textures\\LockedSelect";
			rmTier2Tools[2].mTitle = "Technology";
			rmTier2Tools[2].mBriefDescription = "Locked";
			rmTier2Tools[2].LoadContent();

			rmTier2Tools[1].mTextureName = "Content\\Textures\\locked";
			rmTier2Tools[1].mSelectedTextureName = "Content\\Textures\\LockedSelect";
			rmTier2Tools[1].mTitle = "Technology";
			rmTier2Tools[1].mBriefDescription = "Locked";
			rmTier2Tools[1].LoadContent();

			// Element 0 of tier two is hidden, so only indices 1–4 show. Its fields are still
			// filled in and loaded.
			rmTier2Tools[0].bIsVisible = false;

			rmTier2Tools[0].mTextureName = "Content\\Textures\\locked";
			rmTier2Tools[0].mSelectedTextureName = "Content\\Textures\\LockedSelect";
			rmTier2Tools[0].mTitle = "Tier 3";
			rmTier2Tools[0].mBriefDescription = "Upgrade";
			rmTier2Tools[0].mBriefDescriptionColor = Color.Red;
			rmTier2Tools[0].LoadContent();

			rmTier2Tools[5].bIsVisible = false;
			rmTier2Tools[6].bIsVisible = false;
			rmTier2Tools[7].bIsVisible = false;
		}

		/// <summary>
		/// Builds the player-2 copies of both menus, bound to mPlayer2 and to the player-2 build
		/// handlers. Unlike the player-1 setup, each newly created menu has LoadContent called on
		/// it straight away. The element layout matches player 1, except that tier-two element 0
		/// has empty title and description text.
		/// </summary>
		public void SetupRadialMenusForPlayer2()
		{
			if (mTier1RadialMenu2 == null)
			{
				mTier1RadialMenu2 = new RadialMenu(Globals.mPlayer2, 65);
				mTier1RadialMenu2.PositionOffset = new Vector3(0, 0, 0);
				mTier1RadialMenu2.ButtonPressedEvent += new RadialMenuEventHandler(BuildTier1TowerForPlayer2);
				mTier1RadialMenu2.LoadContent();
			}

			if (mTier2RadialMenu2 == null)
			{
				mTier2RadialMenu2 = new RadialMenu(Globals.mPlayer2, 65);
				mTier2RadialMenu2.PositionOffset = new Vector3(0, 0, 0);
				mTier2RadialMenu2.ButtonPressedEvent += new RadialMenuEventHandler(BuildTier2TowerForPlayer2);
				mTier2RadialMenu2.LoadContent();
			}

			RadialMenu.RadialMenuElement[] rmTier1Tools = mTier1RadialMenu2.MenuElements;

			rmTier1Tools[4].mTextureName = "Content\\Textures\\MachineGunTower";
			rmTier1Tools[4].mSelectedTextureName = "Content\\Textures\\MachineGunTowerSelect";
			rmTier1Tools[4].mTitle = "Machine Gun";
			rmTier1Tools[4].mBriefDescription = "Cost $" + 100f.ToString();
			rmTier1Tools[4].LoadContent();

			rmTier1Tools[3].mTextureName = "Content\\Textures\\locked";
			rmTier1Tools[3].mSelectedTextureName = "Content\\Textures\\LockedSelect";
			rmTier1Tools[3].mTitle = "Technology";
			rmTier1Tools[3].mBriefDescription = "Locked";
			rmTier1Tools[3].LoadContent();

			rmTier1Tools[2].mTextureName = "Content\\Textures\\locked";
			rmTier1Tools[2].mSelectedTextureName = "Content\\Textures\\LockedSelect";
			rmTier1Tools[2].mTitle = "Technology";
			rmTier1Tools[2].mBriefDescription = "Locked";
			rmTier1Tools[2].LoadContent();

			rmTier1Tools[1].mTextureName = "Content\\Textures\\locked";
			rmTier1Tools[1].mSelectedTextureName = "Content\\Textures\\LockedSelect";
			rmTier1Tools[1].mTitle = "Technology";
			rmTier1Tools[1].mBriefDescription = "Locked";
			rmTier1Tools[1].LoadContent();

			rmTier1Tools[0].mTextureName = "Content\\Textures\\locked";
			rmTier1Tools[0].mSelectedTextureName = "Content\\Textures\\LockedSelect";
			rmTier1Tools[0].mTitle = "Technology";
			rmTier1Tools[0].mBriefDescription = "Locked";
			rmTier1Tools[0].mBriefDescriptionColor = Color.Red;
			rmTier1Tools[0].LoadContent();

			rmTier1Tools[5].bIsVisible = false;
			rmTier1Tools[6].bIsVisible = false;
			rmTier1Tools[7].bIsVisible = false;

			// Setup next menu
			RadialMenu.RadialMenuElement[] rmTier2Tools = mTier2RadialMenu2.MenuElements;

			rmTier2Tools[4].mTextureName = "Content\\Textures\\locked";
			rmTier2Tools[4].mSelectedTextureName = "Content\\Textures\\LockedSelect";
			rmTier2Tools[4].mTitle = "Technology";
			rmTier2Tools[4].mBriefDescription = "Locked";
			rmTier2Tools[4].LoadContent();

			rmTier2Tools[3].mTextureName = "Content\\Textures\\locked";
			rmTier2Tools[3].mSelectedTextureName = "Content\\Textures\\LockedSelect";
			rmTier2Tools[3].mTitle = "Technology";
			rmTier2Tools[3].mBriefDescription = "Locked";
			rmTier2Tools[3].LoadContent();

			rmTier2Tools[2].mTextureName = "Content\\Textures\\locked";
			rmTier2Tools[2].mSelectedTextureName = "Content\\Textures\\LockedSelect";
			rmTier2Tools[2].mTitle = "Technology";
			rmTier2Tools[2].mBriefDescription = "Locked";
			rmTier2Tools[2].LoadContent();

			rmTier2Tools[1].mTextureName = "Content\\Textures\\locked";
			rmTier2Tools[1].mSelectedTextureName = "Content\\Textures\\LockedSelect";
			rmTier2Tools[1].mTitle = "Technology";
			rmTier2Tools[1].mBriefDescription = "Locked";
			rmTier2Tools[1].LoadContent();

			rmTier2Tools[0].bIsVisible = false;
			rmTier2Tools[0].mTextureName = "Content\\Textures\\locked";
			rmTier2Tools[0].mSelectedTextureName = "Content\\Textures\\LockedSelect";
			rmTier2Tools[0].mTitle = "";
			rmTier2Tools[0].mBriefDescription = "";
			rmTier2Tools[0].mBriefDescriptionColor = Color.Red;
			rmTier2Tools[0].LoadContent();

			rmTier2Tools[5].bIsVisible = false;
			rmTier2Tools[6].bIsVisible = false;
			rmTier2Tools[7].bIsVisible = false;
		}
		#endregion

		#region Voids
		/// <summary>
		/// Handles a tier-one menu pick, or a number-key debug press, for player 1. The index
		/// chooses a tower and its cost, and a tower is built only if it is unlocked and
		/// affordable. Otherwise a red feedback message is set up above the player and a buzz
		/// plays. Angle is not read.
		/// </summary>
		public void BuildTier1Tower(int SelectedIndex, float Angle)
		{
			// Picks made while a tip or unlock/restart pop-up is visible are ignored.
			if (mPopUpTip.Visible || mUnlockRestartPopUp.Visible)
				return;

			// The active slot is -1 when a factory is nearest or no slot was found. In that case
			// nothing happens, not even feedback.
			if (Globals.mActiveBuildSlot != -1) // ensures we are actually close to a build slot
			{
				TowerBase towerToBuild = null;
				float fResourceCost = 0;

				// Index 0 does not build anything. It switches to the tier-two menu from wave 5
				// on, and only outside trial mode.
				if (SelectedIndex == 0)
				{
					/// Open the tier 2 menu if it is unlocked
					if (EnemyManager.WaveNumber >= 5 && !Guide.IsTrialMode)
					{
						mTier1RadialMenu.Close();
						mTier2RadialMenu.Open();
					}
					else
					{
						mPlayer1FeedbackText = "Tier 2 Locked";
						mPlayer1FeedBackTextAlpha = 1f;
						mPlayer1FeedBackTextColor = Color.Red;
						// Each feedback message resets its alpha and display time, so a new
						// message replaces any message already showing. It is placed 180 pixels
						// above the player's screen position.
						mPlayer1FeedBackTextLocation = Globals.mPlayer.ScreenLocation - new Vector2(0, 180);
						mPlayer1FeedBackTextTimeDisplayed = 0;
						GameGlobals.Sounds.PlayCue(GameGlobals.Sounds.Misc.Buzz);
					}
				}
				else if (SelectedIndex == 1)
				{
					/// Build locked tower
					if (Globals.mResources >= 220f && (bStartedInTrialMode || EnemyManager.WaveNumber >= 4))
					{
						// For indices 1–3, the wave gate is skipped when bStartedInTrialMode is
						// set, but the cost still applies. The locked message is checked before
						// the resources message. For example, with 150 resources and wave 2
						// outside trial mode, index 3 builds MissileTowerA and leaves 10. Index 2
						// shows "Technology Locked", not "Not Enough Resources".
						towerToBuild = new FlakTower();
						fResourceCost = 220f;
					}
					else if (!bStartedInTrialMode && EnemyManager.WaveNumber < 4)
					{
						mPlayer1FeedbackText = "Technology Locked";
						mPlayer1FeedBackTextAlpha = 1f;
						mPlayer1FeedBackTextColor = Color.Red;
						mPlayer1FeedBackTextLocation = Globals.mPlayer.ScreenLocation - new Vector2(0, 180);
						mPlayer1FeedBackTextTimeDisplayed = 0;
						GameGlobals.Sounds.PlayCue(GameGlobals.Sounds.Misc.Buzz);
						// Locked
					}
					else if(Globals.mResources < 220)
					{
						mPlayer1FeedbackText = "Not Enough Resources";
						mPlayer1FeedBackTextAlpha = 1f;
						mPlayer1FeedBackTextColor = Color.Red;
						mPlayer1FeedBackTextLocation = Globals.mPlayer.ScreenLocation - new Vector2(0, 180);
						mPlayer1FeedBackTextTimeDisplayed = 0;
						GameGlobals.Sounds.PlayCue(GameGlobals.Sounds.Misc.Buzz);
					}
				}
				else if (SelectedIndex == 2)
				{
					/// Build locked tower
					if (Globals.mResources >= 180f && (bStartedInTrialMode || EnemyManager.WaveNumber >= 3))
					{
						towerToBuild = new LaserTower();
						fResourceCost = 180f;
					}
					else if (!bStartedInTrialMode && EnemyManager.WaveNumber < 3)
					{
						mPlayer1FeedbackText = "Technology Locked";
						mPlayer1FeedBackTextAlpha = 1f;
						mPlayer1FeedBackTextColor = Color.Red;
						mPlayer1FeedBackTextLocation = Globals.mPlayer.ScreenLocation - new Vector2(0, 180);
						mPlayer1FeedBackTextTimeDisplayed = 0;
						GameGlobals.Sounds.PlayCue(GameGlobals.Sounds.Misc.Buzz);
						// Locked
					}
					else if (Globals.mResources < 180)
					{
						mPlayer1FeedbackText = "Not Enough Resources";
						mPlayer1FeedBackTextAlpha = 1f;
						mPlayer1FeedBackTextColor = Color.Red;
						mPlayer1FeedBackTextLocation = Globals.mPlayer.ScreenLocation - new Vector2(0, 180);
						mPlayer1FeedBackTextTimeDisplayed = 0;
						GameGlobals.Sounds.PlayCue(GameGlobals.Sounds.Misc.Buzz);
					}
				}
				else if (SelectedIndex == 3)
				{
					/// Build locked tower
					if (Globals.mResources >= 140f && (bStartedInTrialMode || EnemyManager.WaveNumber >= 2))
					{
						towerToBuild = new MissileTowerA();
						fResourceCost = 140f;
					}
					else if (!bStartedInTrialMode && EnemyManager.WaveNumber < 2)
					{
						mPlayer1FeedbackText = "Technology Locked";
						mPlayer1FeedBackTextAlpha = 1f;
						mPlayer1FeedBackTextColor = Color.Red;
						mPlayer1FeedBackTextLocation = Globals.mPlayer.ScreenLocation - new Vector2(0, 180);
						mPlayer1FeedBackTextTimeDisplayed = 0;
						GameGlobals.Sounds.PlayCue(GameGlobals.Sounds.Misc.Buzz);
						// Locked
					}
					else if (Globals.mResources < 140)
					{
						mPlayer1FeedbackText = "Not Enough Resources";
						mPlayer1FeedBackTextAlpha = 1f;
						mPlayer1FeedBackTextColor = Color.Red;
						mPlayer1FeedBackTextLocation = Globals.mPlayer.ScreenLocation - new Vector2(0, 180);
						mPlayer1FeedBackTextTimeDisplayed = 0;
						GameGlobals.Sounds.PlayCue(GameGlobals.Sounds.Misc.Buzz);
					}
				}
				else if (SelectedIndex == 4)
				{
					/// Build dual mg
					if (Globals.mResources >= 100 && EnemyManager.WaveNumber >= 1)
					{
						// Index 4 requires wave 1 even when bStartedInTrialMode is set, because
						// its build condition does not read that flag.
						towerToBuild = new DualMG();
						fResourceCost = 100;
					}
					else if (!bStartedInTrialMode && EnemyManager.WaveNumber < 1)
					{
						mPlayer1FeedbackText = "Technology Locked";
						mPlayer1FeedBackTextAlpha = 1f;
						mPlayer1FeedBackTextColor = Color.Red;
						mPlayer1FeedBackTextLocation = Globals.mPlayer.ScreenLocation - new Vector2(0, 180);
						mPlayer1FeedBackTextTimeDisplayed = 0;
						GameGlobals.Sounds.PlayCue(GameGlobals.Sounds.Misc.Buzz);
						// Locked
					}
					else if (Globals.mResources < 100)
					{
						mPlayer1FeedbackText = "Not Enough Resources";
						mPlayer1FeedBackTextAlpha = 1f;
						mPlayer1FeedBackTextColor = Color.Red;
						mPlayer1FeedBackTextLocation = Globals.mPlayer.ScreenLocation - new Vector2(0, 180);
						mPlayer1FeedBackTextTimeDisplayed = 0;
						GameGlobals.Sounds.PlayCue(GameGlobals.Sounds.Misc.Buzz);
					}
				}

				// A non-null tower means every check passed. Every failure branch leaves the menu
				// open.
				if(towerToBuild != null)
				{
						// Because ProcessInput opens tier one over an existing Level1 tower,
						// building here can replace a tower. The old tower's Rank is copied onto
						// the new one before the slot is cleared.
						if (Globals.mTowers[Globals.mActiveBuildSlot] != null)
							{
								towerToBuild.Rank = Globals.mTowers[Globals.mActiveBuildSlot].Rank;
								Globals.mTowers[Globals.mActiveBuildSlot] = null;
							}

						// The cost is taken off only here, after a tower was chosen. The failed
						// checks above never change mResources.
						Globals.mResources -= fResourceCost;
						GameGlobals.Sounds.PlayCue(GameGlobals.Sounds.Tower.TowerBuild);
						Globals.mTowers[Globals.mActiveBuildSlot] = towerToBuild;
						Globals.mTowers[Globals.mActiveBuildSlot].LoadContent();
						Globals.mTowers[Globals.mActiveBuildSlot].mPosition = Globals.mBuildSlots[Globals.mActiveBuildSlot].mPosition;
						Globals.mTowers[Globals.mActiveBuildSlot].mOwningObject = Globals.mPlayer;
					
					// The menu closes only after a successful build.
					mTier1RadialMenu.Close();
				}
			}
		}
		#endregion
	}
}
