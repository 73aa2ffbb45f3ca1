/*
 * Holds one enemy type's movement, combat and weapon settings, plus custom parameters keyed by an
 * enum and stored as text. XmlSerializer writes and reads the public fields, including the
 * parallel name and value lists. After a load, or after the full constructor, InitDictionaries
 * turns those lists into a string map. It then derives a float map and a map of colours and
 * vectors from the same text, and the getters and Is...InDictionary checks read those maps
 * directly. EnemyConfigReader lets the content pipeline load a config by passing its raw stream to
 * LoadFromStream.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

using LorlaRix;
using LorlaRix.GUI;

using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Globalization;

namespace SwarmClasses
{
    /// <summary>
    /// Enemy stats plus free-form custom parameters, stored as text and turned into floats, colours
    /// and vectors when loaded.
    /// </summary>
    public class EnemyConfig
    {
        /// <summary>
        /// XmlSerializer reads and writes these public fields under their own names. A field
        /// missing from the XML keeps the value set by the parameterless constructor, which the
        /// serializer runs first.
        /// </summary>
        public float mThrust;
        public float mMaxVelocity;
        public float mMaxAcceleration;
        public float mMaxHealth;
        public float mReloadTime;
        public float mRotationSpeed;
        public float mProjectileDamage;
        public bool bRotateToFaceVelocity;
        public GameGlobals.ProjectileClass mProjectileClass;
        public GameGlobals.EnemyTargetingProfile mTargetingProfile;
        public GameGlobals.EnemyShipClass mEnemyShipClass;
        /// <summary>
        /// XmlSerializer skips private members and cannot handle Dictionary, so the parameters are
        /// saved and loaded through the two public parallel lists.
        /// </summary>
        [XmlElement("CustomParameters")]
        private Dictionary<GameGlobals.EnemyCustomParameter, string> mCustomParameters;
        /// <summary>
        /// Built from the string map by InitDictionaries. It holds only the keys whose text parses
        /// as a float.
        /// </summary>
        [XmlIgnore]
        private Dictionary<GameGlobals.EnemyCustomParameter, float> mCustomParametersAsFloat;
        /// <summary>
        /// Built by InitDictionaries. It holds a Color, Vector2, Vector3 or Vector4 for each key
        /// whose text has the color( or vector( form and parses.
        /// </summary>
        [XmlIgnore]
        private Dictionary<GameGlobals.EnemyCustomParameter, object> mCustomParametersAsObject;

        /// <summary>
        /// Returns the live map rather than a copy. Changes made through it show in this config,
        /// but they are not written to the name and value lists that get saved.
        /// </summary>
        public Dictionary<GameGlobals.EnemyCustomParameter, string> GetStringDictionary()
        {
            return mCustomParameters;
        }
        public Dictionary<GameGlobals.EnemyCustomParameter, float> GetFloatDictionary()
        {
            return mCustomParametersAsFloat;
        }
        /// <summary>
        /// Indexes the map directly, so a missing key throws KeyNotFoundException; call
        /// IsStringInDictionary first.
        /// </summary>
        public string GetStringFromDictionary(GameGlobals.EnemyCustomParameter key)
        {
            return mCustomParameters[key];
        }
        /// <summary>
        /// A key whose text did not parse as a float is absent here and throws, even though it is
        /// present in the string map.
        /// </summary>
        public float GetFloatFromDictionary(GameGlobals.EnemyCustomParameter key)
        {
            return mCustomParametersAsFloat[key];
        }
        /// <summary>
        /// Throws for a missing key; use IsObjectOfTypeInDictionary to check both that the key
        /// exists and what type its value has.
        /// </summary>
        public object GetObjectFromDictionary(GameGlobals.EnemyCustomParameter key)
        {
            return mCustomParametersAsObject[key];
        }
        public bool IsStringInDictionary(GameGlobals.EnemyCustomParameter key)
        {
            return mCustomParameters.ContainsKey(key);
        }
        public bool IsFloatInDictionary(GameGlobals.EnemyCustomParameter key)
        {
            return mCustomParametersAsFloat.ContainsKey(key);
        }
        public bool IsObjectInDictionary(GameGlobals.EnemyCustomParameter key)
        {
            return mCustomParametersAsObject.ContainsKey(key);
        }
        /// <summary>
        /// Compares the exact runtime type. For example, asking for typeof(Vector3) on a key
        /// holding "vector(1,2)" gives false, because that value is stored as a Vector2.
        /// </summary>
        public bool IsObjectOfTypeInDictionary(GameGlobals.EnemyCustomParameter key, Type type)
        {
            return (mCustomParametersAsObject.ContainsKey(key) && mCustomParametersAsObject[key].GetType() == type);
        }

        /// <summary>
        /// The index of a name matches the index of its value; InitDictionaries rebuilds every map
        /// from these two lists.
        /// </summary>
        public List<GameGlobals.EnemyCustomParameter> mParametersNameList = new List<GameGlobals.EnemyCustomParameter>(10);
        /// <summary>
        /// The capacity of ten only presizes the list; any number of entries fits.
        /// </summary>
        public List<string> mParametersValueList = new List<string>(10);

        public EnemyConfig()
        {
            // These defaults apply to a config built with no arguments, and to any field that the
            // XML being loaded leaves out.
            mThrust = 50.0f;
            mMaxVelocity = 25.0f;
            mMaxAcceleration = 25.0f;
            mMaxHealth = 100.0f;
            mReloadTime = 2.0f;
            mRotationSpeed = 5.0f;
            mEnemyShipClass = GameGlobals.EnemyShipClass.Base;
            mProjectileDamage = 0.0f;
            mProjectileClass = GameGlobals.ProjectileClass.EnemyBase;
            mTargetingProfile = GameGlobals.EnemyTargetingProfile.TargetBelow;
            // The default constructor does not create the object map, so the object lookups fail
            // on an instance that has not gone through InitDictionaries.
            mCustomParameters = new Dictionary<GameGlobals.EnemyCustomParameter, string>();
            mCustomParametersAsFloat = new Dictionary<GameGlobals.EnemyCustomParameter, float>();
            bRotateToFaceVelocity = true;
        }
        /// <summary>
        /// Builds a complete config in one step. The lists are filled from the given map, and
        /// InitDictionaries then rebuilds all three maps. As a result, the string map ends up as a
        /// new dictionary rather than the one passed in.
        /// </summary>
        public EnemyConfig(float thrust, float maxVel, float maxAcc, float rotationSpeed, float maxHealth, float reloadTime, float projectileDamage, bool rotateToFaceVelocity, GameGlobals.EnemyShipClass enemyShipClass, GameGlobals.ProjectileClass projectileClass, GameGlobals.EnemyTargetingProfile targetingProfile, Dictionary<GameGlobals.EnemyCustomParameter,string> customParameters)
        {
            mThrust = thrust;
            mMaxVelocity = maxVel;
            mMaxAcceleration = maxAcc;
            mRotationSpeed = rotationSpeed;
            mProjectileDamage = projectileDamage;
            mProjectileClass = projectileClass;
            mTargetingProfile = targetingProfile;
            mReloadTime = reloadTime;
            mMaxHealth = maxHealth;
            bRotateToFaceVelocity = rotateToFaceVelocity;
            mEnemyShipClass = enemyShipClass;
            mCustomParameters = customParameters;

            //store the dictionary as 2 lists
            foreach (GameGlobals.EnemyCustomParameter key in customParameters.Keys)
            {
                // The lists are appended to, not cleared; they start empty on a new instance, so
                // they end up holding exactly the entries of the map.
                mParametersNameList.Add(key);
                mParametersValueList.Add(customParameters[key]);
            }

            InitDictionaries();
        }
        /// <summary>
        /// Must run after deserialization. A repeated name in the list makes Add throw.
        /// </summary>
        protected void InitDictionaries()
        {
            //convert lists to dictionary
            mCustomParameters = new Dictionary<GameGlobals.EnemyCustomParameter, string>();
            // The loop walks the name list only. If the value list is shorter, indexing it throws;
            // if it is longer, the extra values are ignored.
            for (int i = 0; i < mParametersNameList.Count; i++ )
            {
                mCustomParameters.Add(mParametersNameList[i], mParametersValueList[i]);
            }
            mCustomParametersAsFloat = new Dictionary<GameGlobals.EnemyCustomParameter, float>();
            mCustomParametersAsObject = new Dictionary<GameGlobals.EnemyCustomParameter, object>();
            foreach(GameGlobals.EnemyCustomParameter key in mCustomParameters.Keys)
            {
                try
                {
                    // A value that does not parse is left out of the float map without any error,
                    // so callers should check IsFloatInDictionary first. Numbers are read in the
                    // invariant form, as the rest of the data is.
                    float floatValue = float.Parse(mCustomParameters[key], CultureInfo.InvariantCulture);
                    // For example, "2.5" is stored as 2.5, while "vector(1,2)" makes Parse throw
                    // and is skipped by the empty catch.
                    mCustomParametersAsFloat.Add(key, floatValue);
                }
                catch
                {
                }

                // Lower-casing makes the prefixes case-insensitive; a value may end up in the
                // float map and the object map at once.
                string value = mCustomParameters[key].ToLower();
                // Only the start and the last character are checked. Text with a space before
                // "color(" or after the closing bracket does not match.
                if (value.StartsWith("color(") && value.EndsWith(")"))
                {
                    // Removes "color(" and the closing ")", e.g. "color(255,0,0)" becomes
                    // "255,0,0".
                    string valueSubstring = value.Substring(6, value.Length - 7);
                    // For example, "255,128,0,64" splits into four parts, giving a colour with an
                    // alpha of 64.
                    string[] valueSplit = valueSubstring.Split(',');
                    try
                    {
                        // Three parts mean an opaque colour; a fourth part gives the alpha. Any
                        // other count, or a part outside 0-255, is ignored.
                        if (valueSplit.Length == 3 || valueSplit.Length == 4)
                        {
                            // byte.Parse throws for a value above 255 or a negative value, and the
                            // catch below then drops the whole colour, not just that part.
                            byte r = byte.Parse(valueSplit[0]);
                            byte g = byte.Parse(valueSplit[1]);
                            byte b = byte.Parse(valueSplit[2]);
                            byte a = 255;
                            if (valueSplit.Length == 4)
                            {
                                a = byte.Parse(valueSplit[3]);
                            }
                            mCustomParametersAsObject.Add(key, new Color(r, g, b, a));
                        }
                    }
                    catch
                    {
                    }
                }
                // This is a separate if rather than an else-if. No text can start with both
                // prefixes, though, so at most one of the two branches adds an entry per key.
                if (value.StartsWith("vector(") && value.EndsWith(")"))
                {
                    // Removes "vector(" and the ")" character. Two, three or four parts give a
                    // Vector2, Vector3 or Vector4.
                    string valueSubstring = value.Substring(7,value.Length - 8);
                    // For example, "vector(1.5,-2)" splits into "1.5" and "-2" and becomes
                    // Vector2(1.5, -2).
                    string[] valueSplit = valueSubstring.Split(',');
                    try 
                    {
                        // One part, or more than four, matches none of the branches, so nothing is
                        // added and no error is raised.
                        if (valueSplit.Length == 2)
                        {
                            // The invariant form needs a point as the decimal separator. A decimal
                            // comma would instead split the number into extra parts and change the
                            // vector size.
                            float x = float.Parse(valueSplit[0], CultureInfo.InvariantCulture);
                            float y = float.Parse(valueSplit[1], CultureInfo.InvariantCulture);
                            mCustomParametersAsObject.Add(key, new Vector2(x, y));
                        }
                        else if(valueSplit.Length == 3)
                        {
                            float x = float.Parse(valueSplit[0], CultureInfo.InvariantCulture);
                            float y = float.Parse(valueSplit[1], CultureInfo.InvariantCulture);
                            float z = float.Parse(valueSplit[2], CultureInfo.InvariantCulture);
                            mCustomParametersAsObject.Add(key, new Vector3(x, y, z));
                        }
                        else if(valueSplit.Length == 4)
                        {
                            float x = float.Parse(valueSplit[0], CultureInfo.InvariantCulture);
                            float y = float.Parse(valueSplit[1], CultureInfo.InvariantCulture);
                            float z = float.Parse(valueSplit[2], CultureInfo.InvariantCulture);
                            float w = float.Parse(valueSplit[3], CultureInfo.InvariantCulture);
                            mCustomParametersAsObject.Add(key, new Vector4(x, y, z, w));
                        }
                    }
                    catch 
                    { 
                    }
                }
            }
        }
        /// <summary>
        /// Creates the file, or overwrites it if it exists. On any failure it closes the stream if
        /// one was opened and returns false.
        /// </summary>
        public bool SaveToFile(string filename)
        {
            Stream stream = null;
            try
            {
                stream = File.Create(filename);
                XmlSerializer serializer = new XmlSerializer(typeof(EnemyConfig));
                serializer.Serialize(stream,this);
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
        /// Leaves the stream open after writing; the caller owns it and must close it.
        /// </summary>
        public bool SaveToStream(Stream stream)
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(EnemyConfig));
                serializer.Serialize(stream, this);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns null on any failure, such as a missing file, bad XML, or an exception from
        /// InitDictionaries caused by a repeated name.
        /// </summary>
        public static EnemyConfig LoadFromFile(string filename)
        {
            Stream stream = null;
            try
            {
                stream = File.OpenRead(filename);
                XmlSerializer serializer = new XmlSerializer(typeof(EnemyConfig));
                EnemyConfig deserializedConfig = (EnemyConfig)serializer.Deserialize(stream);
                // Rebuilds the maps, which the serializer does not fill.
                deserializedConfig.InitDictionaries();
                stream.Close();
                return deserializedConfig;
            }
            catch
            {
                if (stream != null)
                    stream.Close();
                return null;
            }
        }

        /// <summary>
        /// Does not close the stream, which belongs to the caller, for example the content reader
        /// below.
        /// </summary>
        public static EnemyConfig LoadFromStream(Stream stream)
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(EnemyConfig));
                EnemyConfig deserializedConfig = (EnemyConfig)serializer.Deserialize(stream);
                deserializedConfig.InitDictionaries();
                return deserializedConfig;
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Returns null when no content manager is set. Exceptions from Load are not caught here.
        /// ContentManager caches assets by name, so repeated loads of the same name return one
        /// shared instance.
        /// </summary>
        public static EnemyConfig LoadFromContent(string pathName)
        {
            if (GameCore.mContent != null)
            {
                return GameCore.mContent.Load<EnemyConfig>(pathName);
            }
            else
                return null;
        }
    }
    /// <summary>
    /// Serves EnemyConfig assets for the content pipeline. It never reuses existingInstance and
    /// returns either a newly read config or null.
    /// </summary>
    public class EnemyConfigReader : ContentTypeReader<EnemyConfig>
    {
        protected override EnemyConfig Read(ContentReader input, EnemyConfig existingInstance)
        {
            // LoadFromStream already turns its own failures into null, so this catch only covers
            // errors from reaching the base stream.
            try
            {
                // Like the wave reader, this reads the content as raw XML.
                return EnemyConfig.LoadFromStream(input.BaseStream);
            }
            catch
            {
                return null;
            }
        }
    }
}
