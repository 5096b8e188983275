// Stand-in for the A* Pathfinding Project: AIPath moves its object straight toward its destination, and the
// graph is open ground where every point is a walkable node.
using UnityEngine;

namespace Pathfinding
{
    /// <summary>
    /// Each frame, unless stopped or unable to move, moves toward the destination at maxSpeed (scaled time)
    /// and halts once within endReachedDistance. Facing is not simulated (the game turns enableRotation off).
    /// </summary>
    public class AIPath : MonoBehaviour
    {
        public float maxSpeed = 1f;
        public float endReachedDistance = 0.2f;
        public bool canMove = true;
        public bool isStopped;
        public bool enableRotation = true;

        bool m_hasDestination;
        Vector3 m_destination;

        public Vector3 destination
        {
            get => m_destination;
            set
            {
                m_destination = value;
                m_hasDestination = true;
            }
        }

        public bool reachedDestination =>
            m_hasDestination && Vector3.Distance(transform.position, m_destination) <= endReachedDistance;

        void Update()
        {
            if (!m_hasDestination || !canMove || isStopped || reachedDestination) return;
            transform.position = Vector3.MoveTowards(transform.position, m_destination, maxSpeed * Time.deltaTime);
        }
    }

    public class GraphNode
    {
        public Vector3 position;
        public bool Walkable = true;
    }

    public struct NNInfo
    {
        public GraphNode node;
    }
}

/// <summary>The scene's pathfinding graph; the one in the scene is AstarPath.active from its Awake.</summary>
public class AstarPath : MonoBehaviour
{
    public static AstarPath active { get; private set; }

    void Awake() => active = this;

    void OnDestroy()
    {
        if (active == this) active = null;
    }

    /// <summary>The node nearest the point: on open ground, a walkable node at the point itself.</summary>
    public Pathfinding.NNInfo GetNearest(Vector3 position) =>
        new Pathfinding.NNInfo { node = new Pathfinding.GraphNode { position = position } };
}
