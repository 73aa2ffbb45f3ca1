// Stand-in for XNA Framework 3.1 (Microsoft.Xna.Framework.Content.ContentManager), written from the game's callers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace Microsoft.Xna.Framework.Content
{
    /// <summary>
    /// Loads and caches assets by name, ignoring case and '\' versus '/'. A type with a
    /// ContentTypeReader&lt;T&gt; in the loaded assemblies is read by it from "&lt;asset&gt;.xml"
    /// under the program's folder; a Song is empty; anything else is a blank placeholder made in
    /// memory for the game's graphics device.
    /// </summary>
    public class ContentManager : IDisposable
    {
        private static Dictionary<Type, Type> msReaderTypes = new Dictionary<Type, Type>();
        private static int msAssemblyCount;

        private IServiceProvider mServiceProvider;
        private string mRootDirectory;
        private Dictionary<string, object> mLoadedAssets = new Dictionary<string, object>();

        public ContentManager(IServiceProvider serviceProvider)
            : this(serviceProvider, string.Empty)
        {
        }

        public ContentManager(IServiceProvider serviceProvider, string rootDirectory)
        {
            if (serviceProvider == null)
                throw new ArgumentNullException("serviceProvider");
            if (rootDirectory == null)
                throw new ArgumentNullException("rootDirectory");
            mServiceProvider = serviceProvider;
            mRootDirectory = rootDirectory;
        }

        /// <summary>The same name (in any case or separator) gives the same instance until Unload.</summary>
        public virtual T Load<T>(string assetName)
        {
            if (string.IsNullOrEmpty(assetName))
                throw new ArgumentNullException("assetName");

            string relativePath = Path.Combine(mRootDirectory, assetName).Replace('\\', '/');
            string key = relativePath.ToLowerInvariant();

            object asset;
            if (mLoadedAssets.TryGetValue(key, out asset))
            {
                if (!(asset is T))
                    throw new ContentLoadException("Asset \"" + assetName + "\" was loaded before as " + asset.GetType().Name + ", not " + typeof(T).Name + ".");
                return (T)asset;
            }

            T result;
            // Unlike XNA, which reads a compiled .xnb file from RootDirectory and takes its
            // readers from that file's header, this stub picks a reader by the asset type and
            // reads XML; a type with no such reader is made in memory and no file is read.
            Type readerType = FindReaderType(typeof(T));
            if (readerType != null)
            {
                result = ReadAsset<T>(readerType, assetName, relativePath);
            }
            else if (typeof(T) == typeof(Song))
            {
                // In XNA a Song is loaded from an .xnb that points at its audio file; here it is
                // built from the name alone and nothing is loaded.
                result = (T)(object)new Song(assetName);
            }
            else
            {
                object placeholder = Placeholders.Create(typeof(T), FindGraphicsDevice());
                if (placeholder == null)
                    throw new ContentLoadException("The stand-in cannot make an asset of type " + typeof(T).FullName + " (\"" + assetName + "\").");
                result = (T)placeholder;
            }

            if (result != null)
                mLoadedAssets[key] = result;
            return result;
        }

        /// <summary>Disposes the disposable assets and forgets all of them.</summary>
        public virtual void Unload()
        {
            foreach (object asset in mLoadedAssets.Values)
            {
                IDisposable disposable = asset as IDisposable;
                if (disposable != null)
                    disposable.Dispose();
            }
            mLoadedAssets.Clear();
        }

        public void Dispose()
        {
            Unload();
        }

        #region Helpers

        private GraphicsDevice FindGraphicsDevice()
        {
            // XNA's ContentManager gets the device from the IGraphicsDeviceService in its service
            // provider; this stub instead reads it from the game behind a GameServiceContainer,
            // and gives null for any other provider or when no game is set.
            GameServiceContainer services = mServiceProvider as GameServiceContainer;
            if (services != null && services.mGame != null)
                return services.mGame.GraphicsDevice;
            return null;
        }

        private T ReadAsset<T>(Type readerType, string assetName, string relativePath)
        {
            string file = FindFile(AppContext.BaseDirectory, relativePath + ".xml");
            if (file == null)
                throw new ContentLoadException("File not found: " + relativePath + ".xml (asset \"" + assetName + "\").");

            ContentTypeReader<T> reader = (ContentTypeReader<T>)Activator.CreateInstance(readerType, true);
            using (FileStream stream = File.OpenRead(file))
            using (ContentReader input = new ContentReader(this, stream, assetName))
            {
                return reader.ReadAsset(input);
            }
        }

        /// <summary>Finds a file below baseDirectory, matching each path segment ignoring case.</summary>
        private static string FindFile(string baseDirectory, string relativePath)
        {
            string exact = Path.Combine(baseDirectory, relativePath);
            if (File.Exists(exact))
                return exact;

            string current = baseDirectory;
            string[] segments = relativePath.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < segments.Length; i++)
            {
                bool last = i == segments.Length - 1;
                string match = null;
                if (Directory.Exists(current))
                {
                    IEnumerable<string> entries = last ? Directory.EnumerateFiles(current) : Directory.EnumerateDirectories(current);
                    foreach (string entry in entries)
                    {
                        if (string.Equals(Path.GetFileName(entry), segments[i], StringComparison.OrdinalIgnoreCase))
                        {
                            match = entry;
                            break;
                        }
                    }
                }
                if (match == null)
                    return null;
                current = match;
            }
            return current;
        }

        /// <summary>
        /// A concrete subclass of ContentTypeReader&lt;assetType&gt; among the loaded assemblies
        /// that reference this one, or null. Misses are remembered until more assemblies load.
        /// </summary>
        private static Type FindReaderType(Type assetType)
        {
            lock (msReaderTypes)
            {
                Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
                if (assemblies.Length != msAssemblyCount)
                {
                    msReaderTypes.Clear();
                    msAssemblyCount = assemblies.Length;
                }

                Type found;
                if (msReaderTypes.TryGetValue(assetType, out found))
                    return found;

                Type wanted = typeof(ContentTypeReader<>).MakeGenericType(assetType);
                string stubName = typeof(ContentManager).Assembly.GetName().Name;
                foreach (Assembly assembly in assemblies)
                {
                    if (!References(assembly, stubName))
                        continue;
                    foreach (Type type in GetTypes(assembly))
                    {
                        if (type != null && type.IsClass && !type.IsAbstract && !type.ContainsGenericParameters && wanted.IsAssignableFrom(type))
                        {
                            found = type;
                            break;
                        }
                    }
                    if (found != null)
                        break;
                }

                msReaderTypes[assetType] = found;
                return found;
            }
        }

        private static bool References(Assembly assembly, string name)
        {
            if (assembly.GetName().Name == name)
                return true;
            try
            {
                foreach (AssemblyName reference in assembly.GetReferencedAssemblies())
                {
                    if (reference.Name == name)
                        return true;
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        private static Type[] GetTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types;
            }
            catch (Exception)
            {
                return new Type[0];
            }
        }

        #endregion
    }
}
