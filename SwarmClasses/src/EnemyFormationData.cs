using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

using System.Xml.Serialization;
using System.IO;

using LorlaRix;

namespace SwarmClasses
{
	/// <summary>
	/// Node positions for a formation, stored in local space around FormationCenter and turned by
	/// the forward and current angles.
	/// </summary>
	public class EnemyFormationData
	{
		//The center point of the formation, which is used commonly when there are more than one formations on a wave
		private Vector2 mFormationCenter = Vector2.Zero;

		//The main list with the formation data
		private List<Vector2> mFormationNodes = new List<Vector2>(20);

		//A list used for loaded formation ships, specially designated for the editor
		private List<EnemyShip> mFormationShips = new List<EnemyShip>(20);


		//The angle of the formation
		private float mFormationForwardAngle;

		//The angle from the simulation ship at which the formation is being rotated
		private float mCurrentAngle;

		// Built on the first save and kept: the framework does not cache a serializer made with
		// extra types, and each new one loads an assembly that is never unloaded.
		private static XmlSerializer msSaveSerializer;
		
		public float FormationForwardAngle
		{
			get { return mFormationForwardAngle; }
			set { mFormationForwardAngle = value; }
		}
		

		public Vector2 FormationCenter
		{
			get { return mFormationCenter; }
			set { mFormationCenter = value; }
		}

		/// <summary>
		/// The main list with formation data
		/// </summary>
		public List<Vector2> FormationNodes
		{
			get
			{
				return mFormationNodes;
			}
		}

		/// <summary>
		/// The current angle of the formation
		/// </summary>
		public float CurrentAngle
		{
			get { return mCurrentAngle; }
		}

		/// <summary>
		/// Translates the formation center to 0,0, and then resets the formation angle
		/// </summary>
		public void NormalizeFormation()
		{
			//Translate all node points relative to the formation center point
			for (int c = 0; c < mFormationNodes.Count; c++)
			{
				// Subtracting the center moves it to 0,0, so the later rotations turn the nodes
				// around the formation's own middle.
				mFormationNodes[c] = mFormationNodes[c] - mFormationCenter;
			}
			mFormationCenter = Vector2.Zero;

			//Rotate all node points relative to the formation forward angle
			for (int c = 0; c < mFormationNodes.Count; c++)
			{
				// Undoing the forward angle makes an angle of 0 mean the designed facing, so the
				// current angle can start from 0.
				mFormationNodes[c] = Vector2.Transform(mFormationNodes[c], Matrix.CreateRotationZ(-mFormationForwardAngle));
			}

			//Reset the angles specially designated for the editor
			mFormationForwardAngle = 0;
			mCurrentAngle = 0;
		}

		/// <summary>
		/// Rotates the formation according to a certain angle
		/// </summary>
		/// <param name="newAngle">The angle by which to rotate</param>
		public void RotateFormationToAngle(float newAngle)
		{
			// Rotates by the difference from the last applied angle, so the nodes are turned
			// relative to where they already are. Rounding errors can build up over many calls.
			if (newAngle != mCurrentAngle)
			{
				for (int c = 0; c < mFormationNodes.Count; c++)
				{
					mFormationNodes[c] = Vector2.Transform(mFormationNodes[c], Matrix.CreateRotationZ(newAngle - mCurrentAngle));
				}

				mCurrentAngle = newAngle;
			}
		}

		/// <summary>
		/// Saves the formation to a file with the .formation extension
		/// </summary>
		/// <param name="filename">The output file name</param>
		/// <returns>True if the saving was successfull</returns>
		public bool SaveToFile(string filename)
		{
			Stream stream = null;
			try
			{
				// If serializing throws, the stream is closed in the catch and false is returned.
				stream = File.Create(filename);
				// Vector2 is passed as an extra known type for the serializer; the load methods do
				// not pass it.
				XmlSerializer saver = msSaveSerializer ?? (msSaveSerializer = new XmlSerializer(typeof(EnemyFormationData), new Type[] { typeof(Vector2) }));
				saver.Serialize(stream, this);
				stream.Close();
				return true;
			}
			catch
			{
				if (stream != null)
					stream.Close();
				return false;
			}
		}

		/// <summary>
		/// Saves data to a stream, useful for copying
		/// </summary>
		/// <param name="stream">The stream to save to</param>
		/// <returns>True if the the stream saved with no errors</returns>
		public bool SaveToStream(Stream stream)
		{
			try
			{
				XmlSerializer saver = msSaveSerializer ?? (msSaveSerializer = new XmlSerializer(typeof(EnemyFormationData), new Type[] { typeof(Vector2) }));
				saver.Serialize(stream, this);
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Loads formation data from a file
		/// </summary>
		/// <param name="filename">The file from which the formation data will be loaded</param>
		/// <returns>An EnemyFormationData instance loaded from the file</returns>
		public static EnemyFormationData LoadFromFile(string filename)
		{
			Stream stream = null;
			try
			{
				stream = File.OpenRead(filename);
				XmlSerializer loader = new XmlSerializer(typeof(EnemyFormationData));
				EnemyFormationData instance = (EnemyFormationData)loader.Deserialize(stream);
				stream.Close();
				return instance;
			}
			catch
			{
				if (stream != null)
					stream.Close();
				return null;
			}
		}

		/// <summary>
		/// Load formation data from a stream, useful for copying
		/// </summary>
		/// <param name="stream">The stream to load from</param>
		/// <returns>An EnemyFormationData instance, or null if loading failed</returns>
		public static EnemyFormationData LoadFromStream(Stream stream)
		{
			try
			{
				XmlSerializer loader = new XmlSerializer(typeof(EnemyFormationData));
				EnemyFormationData instance = (EnemyFormationData)loader.Deserialize(stream);
				return instance;
			}
			catch
			{
				return null;
			}
		}


        /// <summary>
        /// Loads formation data from file and puts into memory ready for instantiation
        /// </summary>
        /// <param name="pathName">path of file (can use file type or not)</param>
        /// <returns>loaded formation object</returns>
        public static EnemyFormationData LoadFromContent(string pathName)
        {
            if (GameCore.mContent != null)
            {
                // The content manager caches loaded assets, so the result is cloned to let callers
                // change and rotate their own copy without changing the shared one. A file the
                // reader could not parse gives null.
                EnemyFormationData data = GameCore.mContent.Load<EnemyFormationData>(pathName);
                return data != null ? data.Clone() : null;
            }

            return null;
        }


		/// <summary>
		/// Copies the center, forward angle and nodes only; the current angle and mFormationShips
		/// are left at their defaults.
		/// </summary>
		public EnemyFormationData Clone()
		{
			EnemyFormationData clone = new EnemyFormationData();

			clone.FormationCenter = FormationCenter;
			clone.FormationForwardAngle = FormationForwardAngle;

			for (int i = 0; i < FormationNodes.Count; i++)
			{
				Vector2 nodeClone = FormationNodes[i];
				clone.FormationNodes.Add(nodeClone);
			}

			return clone;
		}
	}

}
