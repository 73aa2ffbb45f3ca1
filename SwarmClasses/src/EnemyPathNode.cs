using System;
using Microsoft.Xna.Framework;
using LorlaRix;

namespace SwarmClasses
{
    public class EnemyPathNode
    {
        #region Properties
        /// <summary>
        /// Shared static generator, so nodes constructed in quick succession do not repeat the same
        /// sequence.
        /// </summary>
        private static Random mRandomNumber = new Random();
        
        //numbers assigned to nodes just for String output to know which node going through

        //count of nodes created so far
        private static int mNumNodes;

        //this node number
        private int mNodeNumber;

        public float XPosition
        {
            get { return mPosition.X; }
            set { mPosition.X = value; }
        }
        public float YPosition
        {
            get { return mPosition.Y; }
            set { mPosition.Y = value; }
        }

        //coordinate of this node
        private Vector3 mPosition = Vector3.Zero;

        //actual next looked position - holds XPosition + XVariance offset etc
        private Vector3 mTargetPosition = Vector3.Zero;

        ///<summary>
        ///Actual position this node is looking to path to - this is the coord + 
        ///a variance amount.
        ///</summary>
        public Vector3 TargetPosition
        {
            get { return mTargetPosition; }
        }

        //variance value
        private Vector3 mVariance = Vector3.Zero;

        //the XVariance and YVariance is a scale for how much a ship can differ AWAY
        //from the (x,y) coord position on the path.
        public float XVariance
        {
            get { return mVariance.X; }
            set { mVariance.X = value; }
        }

        public float YVariance
        {
            get { return mVariance.Y; }
            set { mVariance.Y = value; }
        }

        private float mTolerance = 3f;
        public float Tolerance
        {
            get { return mTolerance; }
            set { mTolerance = value; }
        }

        private float mThrottlePercentage = 1.0f;
        public float ThrottlePercentage
        {
            get { return mThrottlePercentage; }
            set { mThrottlePercentage = value; }
        }

        //EnemyShip is not all of the time going to have a delay
        private bool bUseDelay;

        ///<summary>
        ///is this node delayed
        ///</summary>
        public bool UseDelay
        {
            get { return bUseDelay; }
            set { bUseDelay = value; }
        }

        //EnemyShip will actually only wait the delay time when it does wait.
        private float mDelayTime;

        ///<summary>
        ///the time of the delay
        ///</summary>
        public float DelayTime
        {
            get { return mDelayTime; }
            set { mDelayTime = value; }
        }
        #endregion

        #region Methods
        public EnemyPathNode()
        {
            // Node numbers come from a static counter and only serve ToString. Clones get new
            // numbers.
            mNumNodes++;
            mNodeNumber = mNumNodes;
        }

        /// <summary>
        /// Tolerance is not a parameter here, so it stays at 3.
        /// </summary>
        public EnemyPathNode(float xPosition, float xVariance,
            float yPosition, float yVariance, float throttlePercentage, bool useDelay, float delayTime)
        {
            mPosition.X = xPosition;
            mPosition.Y = yPosition;

            mVariance.X = xVariance;
            mVariance.Y = yVariance;

            mThrottlePercentage = throttlePercentage;

            this.bUseDelay = useDelay;
            this.mDelayTime = delayTime;

            mNumNodes++;
            mNodeNumber = mNumNodes;
        }
        
        ///<summary>
        ///method that will set the new target position to a random point within
        ///the variance around the node position
        ///</summary>
        public void SetNewTargetPosition()
        {
            //so save the new spot to move to in a field for comparison to target ship until it gets there.
            mTargetPosition.X = mPosition.X + (float)(mVariance.X * 2 * mRandomNumber.NextDouble()) - mVariance.X;
            mTargetPosition.Y = mPosition.Y + (float)(mVariance.Y * 2 * mRandomNumber.NextDouble()) - mVariance.Y;
        }

        ///<summary>
        ///sees if a passed in gameobject ship is in the tolerance of this current node target.
        ///</summary>
        ///<param name="gameObject"></param>
        ///<returns></returns>
        public bool IsObjectInNode(GameObject gameObject)
        {
            if (gameObject.mPosition.X >= mTargetPosition.X - mTolerance
                && gameObject.mPosition.X <= mTargetPosition.X + mTolerance
                && gameObject.mPosition.Y >= mTargetPosition.Y - mTolerance
                && gameObject.mPosition.Y <= mTargetPosition.Y + mTolerance)
            {
                return true;
            }

            return false;
        }

        public override string ToString()
        {
            //ToString in case you'd like to output node to a list box
            return "Node " + mNodeNumber.ToString();
        }

        /// <summary>
        /// The target position is not copied, so the clone needs SetNewTargetPosition before
        /// IsObjectInNode is used.
        /// </summary>
        public EnemyPathNode Clone()
        {
            //create a new, cloned node using this node's values
            EnemyPathNode clonedNode = new EnemyPathNode();

            //now just set every property equal to whatever the other nodes property value is
            clonedNode.XPosition = this.XPosition;
            clonedNode.YPosition = this.YPosition;

            clonedNode.XVariance = this.XVariance;
            clonedNode.YVariance = this.YVariance;

            clonedNode.Tolerance = this.Tolerance;

            clonedNode.ThrottlePercentage = this.ThrottlePercentage;

            clonedNode.UseDelay = this.UseDelay;
            clonedNode.DelayTime = this.DelayTime;

            return clonedNode;
        }
        #endregion

    }
}
