/*
 * Base class for level objects: it holds the interacts flag, which a Peg constructor can set, plus
 * empty Draw and constraint methods, so calling them through a GameObject does nothing; subclasses
 * add their own overloads.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
namespace PrototypeGame02
{
    class GameObject
    {
        public bool interacts = true;
        public GameObject()
        {
            
        }

        public void Draw()
        {
         
        }

        #region Gradient Descent Constraint Functions

        public void Verlet()
        {
            
        }
        public static void SatisfyConstraints(GameObject[] objects)
        {
        }
        public void SatisfyConstraints()
        {
        }
        public void SetUniformForces()
        {
        }
        public void detectCollisionAndRelax(GameObject GO)
        { 
        }

        #endregion
    }
}
