// Stand-in for XNA Framework 3.1, written from the game's callers: vertex and index buffers and vertex formats.
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>Holds its bytes so GetData reads back what SetData stored.</summary>
    public class VertexBuffer : GraphicsResource
    {
        private byte[] mData;

        internal VertexBuffer(GraphicsDevice graphicsDevice, int sizeInBytes)
            : base(graphicsDevice)
        {
            mData = new byte[sizeInBytes];
        }

        public int SizeInBytes
        {
            get { return mData.Length; }
        }

        public void SetData<T>(T[] data) where T : struct
        {
            byte[] bytes = MemoryMarshal.AsBytes(new ReadOnlySpan<T>(data)).ToArray();
            Array.Copy(bytes, mData, Math.Min(bytes.Length, mData.Length));
        }

        /// <summary>
        /// Reads elementCount values, one every vertexStride bytes (the element size when 0),
        /// starting offsetInBytes into the buffer.
        /// </summary>
        public void GetData<T>(int offsetInBytes, T[] data, int startIndex, int elementCount, int vertexStride) where T : struct
        {
            if (data == null)
                throw new ArgumentNullException("data");
            int elementSize = Unsafe.SizeOf<T>();
            if (vertexStride == 0)
                vertexStride = elementSize;
            if (elementCount > 0 && offsetInBytes + (elementCount - 1) * vertexStride + elementSize > mData.Length)
                throw new ArgumentOutOfRangeException("elementCount");
            for (int i = 0; i < elementCount; i++)
                data[startIndex + i] = MemoryMarshal.Read<T>(new ReadOnlySpan<byte>(mData, offsetInBytes + i * vertexStride, elementSize));
        }
    }

    public class IndexBuffer : GraphicsResource
    {
        internal IndexBuffer(GraphicsDevice graphicsDevice)
            : base(graphicsDevice)
        {
        }
    }

    public class VertexDeclaration : GraphicsResource
    {
        /// <summary>
        /// The elements are checked for null and then dropped, unlike XNA 3.1, which keeps them for
        /// GetVertexElements.
        /// </summary>
        public VertexDeclaration(GraphicsDevice graphicsDevice, VertexElement[] elements)
            : base(graphicsDevice)
        {
            if (elements == null)
                throw new ArgumentNullException("elements");
        }
    }

    /// <summary>Only where an element starts in its vertex.</summary>
    public struct VertexElement
    {

        /// <summary>
        /// The offset is ignored and the struct holds no fields, unlike XNA 3.1, whose
        /// VertexElement also takes a stream, format, method, usage and usage index and keeps them
        /// all.
        /// </summary>
        internal VertexElement(short offset)
        {
        }
    }

    public struct VertexPositionColor
    {
        public static readonly VertexElement[] VertexElements = new VertexElement[] { new VertexElement(0), new VertexElement(12) };

        public Vector3 Position;
        public Color Color;

        public VertexPositionColor(Vector3 position, Color color)
        {
            Position = position;
            Color = color;
        }
    }
}
