// Stand-in for Vectrosity's VectorLine: a line keeps its points, width and colour and counts as
// drawn from Draw() until VectorLine.Destroy. It draws nothing.
using System.Collections.Generic;
using UnityEngine;

namespace Vectrosity
{
    public class VectorLine
    {
        private static Canvas vectorCanvas;
        private static List<VectorLine> drawn = new List<VectorLine>();

        public string name;
        public List<Vector3> points3;
        public float lineWidth;
        public float capLength;
        public Color color = Color.white;

        public VectorLine(string name, List<Vector3> points, float width)
        {
            this.name = name;
            points3 = points;
            lineWidth = width;
        }

        // The canvas the lines would be drawn on, made when first asked for.
        public static Canvas canvas
        {
            get
            {
                if (!vectorCanvas) vectorCanvas = new GameObject("VectorCanvas").AddComponent<Canvas>();
                return vectorCanvas;
            }
        }

        // The lines drawn now.
        public static List<VectorLine> drawnLines { get { return drawn; } }

        public void Draw()
        {
            if (!drawn.Contains(this)) drawn.Add(this);
        }

        public static void Destroy(List<VectorLine> lines)
        {
            foreach (VectorLine line in lines) drawn.Remove(line);
        }

        public static void SetCanvasCamera(Camera camera) { }
    }
}
