using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

using LorlaRix;


namespace SwarmClasses
{
	/// <summary>
	/// A group of enemy ships that move together: an unseen simulation ship follows the path, and
	/// each ship sits at that ship's position plus its own node position and offset.
	/// </summary>
	public class EnemyFormation
	{
		private EnemyShip mSimulationShip;
		private EnemyFormationData mData;

		private EnemyShip[] mShips;

		private List<Vector2> mPositionNodes = new List<Vector2>(20);
		private List<EnemyFormationNodeOffset> mPositionOffsetNodes = new List<EnemyFormationNodeOffset>(20);

		private float mAngle;

		/// <summary>
		/// The ships within a formation
		/// </summary>
		public EnemyShip[] Ships
		{
			get { return mShips; }
		}

		/// <summary>
		/// The target nodes from the formation data
		/// </summary>
		public List<Vector2> TargetNodes
		{
			get { return mData.FormationNodes; }
		}

		/// <summary>
		/// The current node positions
		/// </summary>
		public List<Vector2> PositionNodes
		{
			get { return mPositionNodes; }
		}

		/// <summary>
		/// The node offsets that adjust the position of the node positions
		/// </summary>
		public List<EnemyFormationNodeOffset> PositionOffsetNodes
		{
			get { return mPositionOffsetNodes; }
		}

		/// <summary>
		/// Indicates if the simulation ship is alive
		/// </summary>
		public bool IsAlive
		{
			// Tracks the simulation ship rather than the member ships, so the formation can still
			// count as alive when every slot is empty.
			get { return mSimulationShip.bIsAlive; }
		}

		/// <summary>
		/// Checks if all the ships are dead
		/// </summary>
		public bool IsFormationEmpty
		{
			// Null slots are skipped, so an array with no ships at all counts as empty.
			get
			{
				for (int c = 0; c < mShips.Length; c++)
				{
					if(mShips[c] != null)
					{
						if(mShips[c].bIsAlive == true)
						{
							return false;
						}
					}	
				}

				return true;
			}
		}

		/// <summary>
		/// Checks if all the spots in the formation are full
		/// </summary>
		public bool IsFormationFull
		{
			// A slot counts as open when it is null or holds a dead ship, so either case makes the
			// formation not full.
			get
			{
				for (int c = 0; c < mShips.Length; c++)
				{
					if(mShips[c] == null)
					{
						return false;
					}

					if(mShips[c].bIsAlive == false)
					{
						return false;
					}
				}

				return true;
			}
		}

		/// <summary>
		/// The simulation ship
		/// </summary>
		public EnemyShip SimulationShip
		{
			get { return mSimulationShip; }
		}

		public EnemyFormation(EnemyFormationData formationData, EnemyConfig config, EnemyPath path)
		{
			mData = formationData;

			//Moves the formation so that the center is at 0,0
			mData.NormalizeFormation();

			// One ship slot per formation node; slot index c always matches node index c.
			mShips = new EnemyShip[mData.FormationNodes.Count];

			//Creates the simulation ship with a certain position depending on the type of ship it is
			//Certain ships might have issues with directional mechanics, so an unintrusive way is to create the simulation ship of a different type
			if(config.mEnemyShipClass == GameGlobals.EnemyShipClass.TeleportingShip)
			{
				mSimulationShip = TeleportingShip.CreateFromConfig(config);
			}
			else if(config.mEnemyShipClass == GameGlobals.EnemyShipClass.CubeFighter)
			{
				mSimulationShip = CubeFighter.CreateFromConfig(config);
			}
			else if (config.mEnemyShipClass == GameGlobals.EnemyShipClass.SpiralFighter)
			{
				mSimulationShip = SpiralFighter.CreateFromConfig(config);
			}
			else
			{
				mSimulationShip = EnemyShip.CreateFromConfig(config);
			}

			// The starting position is set before ResetCurrentPath so the path starts from this
			// point.
			mSimulationShip.mPosition = new Vector3(0, 50, 0);

			mSimulationShip.ResetCurrentPath();

			//The simulation ship doesn't have to target anything
			mSimulationShip.mTargetingProfile = GameGlobals.EnemyTargetingProfile.TargetNone;

			//Set the node positions to the target nodes, which are the real formation nodes, but this could easily be changed
			//This is needed before setting the path
			for (int c = 0; c < TargetNodes.Count; c++)
			{
				Vector2 node = TargetNodes[c];
				PositionNodes.Add(node);
				PositionOffsetNodes.Add(new EnemyFormationNodeOffset());
			}

			//Set the path by preference
			this.SetFormationPath(path);

			//Initially fill the formation
			while (!IsFormationFull)
			{
				AddShipToFormation(EnemyManager.AddShip(config));
			}

		}

		/// <summary>
		/// Goes through the ships in the swarm, and based on their max velocity, acceleration and thrust, finds the lowest one
		/// </summary>
		public void CalculateFormationSpeed()
		{
			// Each limit starts very high so that the first non-null ship lowers it; the formation
			// then moves at the pace of its slowest ship. With no ships, the values stay at
			// 10000000.
			mSimulationShip.mMaxAcceleration = 10000000;
			mSimulationShip.mMaxVelocity = 10000000;
			mSimulationShip.mThrust = 10000000;
			mSimulationShip.mRotationSpeed = 10000000;

			for(int i = 0; i < mShips.Length; i++)
			{
				EnemyShip ship = mShips[i];

				if(ship != null)
				{
					if(ship.mMaxVelocity < mSimulationShip.mMaxVelocity)
					{
						mSimulationShip.mMaxVelocity = ship.mMaxVelocity;
					}

					if(ship.mMaxAcceleration < mSimulationShip.mMaxAcceleration)
					{
						mSimulationShip.mMaxAcceleration = ship.mMaxAcceleration;
					}

					if(ship.mThrust < mSimulationShip.mThrust)
					{
						mSimulationShip.mThrust = ship.mThrust;
					}

					if(ship.mRotationSpeed < mSimulationShip.mRotationSpeed)
					{
						mSimulationShip.mRotationSpeed = ship.mRotationSpeed;
					}
				}
			}
		}

		/// <summary>
		/// Adds a ship to the collection of ships in the swarm
		/// </summary>
		/// <param name="ship">The ship to add to the swarm</param>
		/// <returns>True if the ship was successfully added to the swarm</returns>
		public bool AddShipToFormation(EnemyShip ship)
		{
			// Only null slots are reused. A dead ship keeps its slot until RemoveShipFromFormation
			// clears it.
			for (int c = 0; c < mShips.Length; c++)
			{
				if(mShips[c] == null)
				{
					mShips[c] = ship;
					ship.mFormation = this;
					// The speed is recalculated each time a ship is added, so the formation slows
					// to match a slower newcomer.
					CalculateFormationSpeed();
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Removes a ship from the swarm
		/// </summary>
		/// <param name="ship">The ship to check if it will be removed</param>
		/// <returns>True if the ship was found in the formation and removed</returns>
		public bool RemoveShipFromFormation(EnemyShip ship)
		{
			for (int c = 0; c < mShips.Length; c++)
			{
				if(mShips[c] == ship)
				{
					mShips[c] = null;
					ship.mFormation = null;
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Sets the formation path of the formation
		/// </summary>
		/// <param name="path">The path that all ships in the swarm will follow</param>
		/// <returns>True if the path was set</returns>
		public bool SetFormationPath(EnemyPath path)
		{
			if(path == null)
			{
				return false;
			}

			mSimulationShip.mPath = path;
			mSimulationShip.ResetCurrentPath();

			return true;
		}

		/// <summary>
		/// Calculates the position of a ship in the swarm
		/// </summary>
		/// <param name="ship">The ship to update</param>
		public bool UpdateShipPosition(EnemyShip ship)
		{
			for (int c = 0; c < mShips.Length; c++)
			{
				if(mShips[c] == ship)
				{
					// The position is the simulation ship's position plus the eased node position
					// plus the per-slot offset, lifted into 3D.
					mShips[c].mPosition = mSimulationShip.mPosition + UtilityFunctions.Vec2ToVec3(PositionNodes[c] + PositionOffsetNodes[c].mOffset);
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Calculates the index of a ship in the mShips array
		/// </summary>
		/// <param name="ship">The ship to check</param>
		/// <returns>An index to the mShips array, or -1 if it could not be found</returns>
		public int GetIndexOfShip(EnemyShip ship)
		{
			for (int c = 0; c < mShips.Length; c++)
			{
				if(mShips[c] == ship)
				{
					return c;
				}
			}

			return -1;
		}

		/// <summary>
		/// Updates the formation and all ships in the formation
		/// </summary>
		/// <param name="gameTime">Game time</param>
		public void Update(GameTime gameTime)
		{
			// The simulation ship moves first, so the rotation and ship positions below use this
			// frame's position and facing.
			mSimulationShip.Update(gameTime);

			//Calculate the relative position of the nodes to the facing of the simulation ship
			this.mData.RotateFormationToAngle(mSimulationShip.mRotation.Z + MathHelper.PiOver2);
			

			//Calculate the transition between current node positions to target node positions
			for (int c = 0; c < TargetNodes.Count; c++)
			{
				Vector2 diff = TargetNodes[c] - PositionNodes[c];
				// Each frame the gap shrinks by 2 × elapsed seconds; at 60 fps that is about 3.3%
				// per frame, so the nodes ease toward their targets instead of snapping.
				PositionNodes[c] += diff * (float)gameTime.ElapsedGameTime.TotalSeconds * GameGlobals.Settings.FormationElasticityMultiplier;
			}

			//Updates each node in the offsets collection
			for (int c = 0; c < TargetNodes.Count; c++)
			{
				PositionOffsetNodes[c].Update(gameTime);
			}

			//Update each ship position
			for (int c = 0; c < mShips.Length; c++)
			{
				if(mShips[c] != null)
				{
					Vector3 oldPosition = mShips[c].mPosition;
					this.UpdateShipPosition(mShips[c]);

					//If using teleportingship as the formation ship, then there will be no velocity direction for the ships, therefore we rotate the turret
					//In all other cases, the swarm will just follow the simulation ship position
					if (mSimulationShip.GetType() == typeof(TeleportingShip))
					{
						mShips[c].mRotation.Z = UtilityFunctions.MoveAngle(mShips[c].mRotationSpeed * (float)gameTime.ElapsedGameTime.TotalSeconds, mShips[c].mRotation.Z, mShips[c].mTurret.mRotation.Z);
					}
					else
					{
						// A ship that did not move, or a simulation ship with zero velocity, gives
						// a zero vector here, which is left unnormalized so it adds no direction.
						Vector3 moveVector = mShips[c].mPosition - oldPosition;
						if (moveVector != Vector3.Zero)
							moveVector.Normalize();

						Vector3 velocityVector = mSimulationShip.mVelocity;
						if (velocityVector != Vector3.Zero)
							velocityVector.Normalize();

						// Adding the two unit vectors gives the direction halfway between them, so
						// each ship faces between its own movement and the formation's heading.
						// With no direction at all the ship keeps its facing.
						Vector3 lerpedVector = moveVector + velocityVector;
						if (lerpedVector != Vector3.Zero)
						{
							lerpedVector.Normalize();

							mShips[c].mRotation.Z = UtilityFunctions.GetAngleOfVector(UtilityFunctions.Vector3ToVector2(lerpedVector));
						}
					}
				}
			}
		}
	}
}
