/*
 * A 2x2 float matrix stored as two column vectors, used for 2D rotations and other linear maps.
 * The angle constructor builds a counter-clockwise rotation, and angle reads it back from the
 * first column. Mul applies the matrix to a vector or to another matrix, MulT applies its
 * transpose, and Invert builds the inverse from the determinant.
 */
using System;
using UnityEngine;

namespace elbeRo.Math
{
    public struct Matrix2x2
    {
        private Vector2 col1;
        private Vector2 col2;

        public Matrix2x2(ref Matrix2x2 mat)
        {
            this.col1 = mat.col1;
            this.col2 = mat.col2;
        }

        public Matrix2x2(Vector2 c1, Vector2 c2)
        {
            this.col1 = c1;
            this.col2 = c2;
        }

        /// <summary>
        /// The angle is in radians. For example, pi/2 gives the columns (0,1) and (-1,0), which map
        /// (1,0) to (0,1).
        /// </summary>
        public Matrix2x2(float angle)
        {
            float c = Mathf.Cos(angle);
            float s = Mathf.Sin(angle);

            this.col1.x = c;
            this.col2.x = -s;
            this.col1.y = s;
            this.col2.y = c;
        }

        public static Matrix2x2 identity
        {
            get { return new Matrix2x2(new Vector2(1, 0), new Vector2(0, 1)); }
        }

        public static Matrix2x2 zero
        {
            get { return new Matrix2x2(new Vector2(0, 0), new Vector2(0, 0)); }
        }

        public float angle
        {
            // For a rotation this returns its angle; for any other matrix it is only the direction
            // of the first column.
            get { return Mathf.Atan2(col1.y, col1.x); }
        }

        public float GetDeterminant()
        {
            float a = col1.x, b = col2.x, c = col1.y, d = col2.y;
            return a * d - b * c;
        }

        //Compute inverse if Matrix2x2
        public Matrix2x2 Invert()
        {
            float a = col1.x, b = col2.x, c = col1.y, d = col2.y;
            Matrix2x2 B = new Matrix2x2();

            float det = GetDeterminant();

            // A singular matrix has det 0, so the entries below become infinity or NaN. Nothing
            // checks for this.
            det = 1.0f / det;
            B.col1.x = +det * d;
            B.col2.x = -det * b;
            B.col1.y = -det * c;
            B.col2.y = +det * a;             

            return B;
        }

        //Multiply a vector (b.M.v)
        public Vector2 Mul(Vector2 v)
        {
            return new Vector2(col1.x * v.x + col2.x * v.y, col1.y * v.x + col2.y * v.y);
        }

        //Multiply the transpose of a matrix with a vector
        public Vector2 MulT(Vector2 v)
        {
            // For a rotation the transpose equals the inverse, so this undoes Mul.
            return new Vector2(Vector2.Dot(v, col1), Vector2.Dot(v, col2));
        }

        //Multiply b.M.matrix
        public Matrix2x2 Mul(Matrix2x2 mat)
        {
            // Column j of the product is this matrix times column j of mat, which gives this*mat.
            return new Matrix2x2((Mul(mat.col1)),(Mul(mat.col2)));
        }
    }
}
