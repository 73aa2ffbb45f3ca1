// Stand-in for XNA Framework 3.1 (ContentTypeReader, ContentTypeReader<T>), written from the game's callers.
using System;

namespace Microsoft.Xna.Framework.Content
{
    /// <summary>Base of every content type reader.</summary>
    public abstract class ContentTypeReader
    {

        protected ContentTypeReader(Type targetType)
        {
        }
    }

    /// <summary>
    /// Reads one asset of type T. ContentManager.Load&lt;T&gt; finds a concrete subclass by
    /// reflection and calls Read on the asset's file.
    /// </summary>
    public abstract class ContentTypeReader<T> : ContentTypeReader
    {
        protected ContentTypeReader()
            : base(typeof(T))
        {
        }

        protected abstract T Read(ContentReader input, T existingInstance);

        internal T ReadAsset(ContentReader input)
        {
            return Read(input, default(T));
        }
    }
}
