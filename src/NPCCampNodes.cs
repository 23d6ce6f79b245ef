/*
 * Plans NPC routes over two hand-placed node graphs: nodesToCamp leads to and around the camp, and
 * campNodes are spots inside the camp with actions. Each route is written into the one shared
 * pathToCamp, whose last point carries pathCompleteTrigger; a new route overwrites the previous
 * one unless clearList is false. The search stores the destination in lastNode, and each route
 * builder sets isWalkingToCamp. NPCHasWalkedToCamp reads both to either start moving about camp or
 * perform one of that node's actions. NPCCampTrigger reports entry and exit through NPCHasEntered
 * and NPCHasLeft.
 */
using System.Collections.Generic;
using DorteVan;
using UnityEngine;

public class NPCCampNodes : MonoBehaviour
{
    public enum CampNodeTypes
    {
        NODE_TYPE_INSIDE = 0,
        NODE_TYPE_OUTSIDE
    }

    public enum CampActions
    {
        CAMP_ACTION_READ = 0,
        CAMP_ACTION_GUARD,
        CAMP_ACTION_COOK,
        CAMP_ACTION_REST,
        CAMP_ACTION_WARM,
        CAMP_ACTION_FIDDLE,
        CAMP_ACTION_INSPECT,
        CAMP_ACTION_CUT_WOOD
    }

    [System.Serializable]
    public class CampNode
    {
        public Vector3 Position;
        public float rotation;
        /// <summary>
        /// Actions the NPC may pick on reaching this node; GetTask only offers nodes whose actions
        /// are all FIDDLE or GUARD.
        /// </summary>
        public CampActions[] action;
        /// <summary>
        /// Indices into the same list as this node; the search follows them in one direction only.
        /// </summary>
        public List<int> connections;
        public bool hiLight = false;
    }

    [System.Serializable]
    public class PathNode
    {
        public Vector3 Position;
        public List<int> connections;
    }

    [System.Serializable]
    public class TwoInts
    {
        public int one;
        public int two;

        public TwoInts()
        {
        }

        public TwoInts(int aOne, int aTwo)
        {
            one = aOne;
            two = aTwo;
        }
    }

    private class NodeLinker
    {
        /// <summary>
        /// Index of the node this one was reached from, or -1 for the start and for unreached
        /// nodes.
        /// </summary>
        public int previus;
        /// <summary>
        /// Sum of squared edge lengths from the start; 10000000 means not reached yet.
        /// </summary>
        public float distance;
    }

    [System.Serializable]
    public class WalkPosition
    {
        /// <summary>
        /// Maps a named place to a node index in nodesToCamp.
        /// </summary>
        public NpcController.WalkToPlace name;
        public int id;
    }

    public static NPCCampNodes Instance;
    public List<CampNode> campNodes;
    public List<PathNode> nodesToCamp;
    public List<WalkPosition> nodeIdsTo;

    public NpcController npc;
    /// <summary>
    /// Destination of the latest search, or -1 before any search; GetTask skips it and
    /// NPCHasWalkedToCamp reads its actions.
    /// </summary>
    public int lastNode = -1;

    public bool npcIsInCamp;
    public NPCCampTrigger trigger;

    public PatrolPath pathToCamp;
    public Trigger2 pathCompleteTrigger;

    public bool isWalkingToCamp;

    private bool hasAddedTutorialListener;

    // Use this for initialization
    private void Awake()
    {
        // The last instance to wake becomes the one Instance.
        Instance = this;
        // The listener is added only while the tutorial runs, and the flag makes OnDestroy remove
        // only what was added.
        if (!Seltalio.data.Hero.playerProfile.isTutorialOver)
        {
            TutorialManager.tutorialStarted += ListenToQuest;
            hasAddedTutorialListener = true;
        }
    }

    private void OnDestroy()
    {
        if (hasAddedTutorialListener)
        {
            TutorialManager.tutorialStarted -= ListenToQuest;
        }
    }

    // Update is called once per frame
    private void Update()
    {
    }

    public bool IsInCamp(NpcController aNpc)
    {
        // When a different NPC asks, it becomes the tracked one and the trigger is checked at
        // once, so the answer is about it and not the previous NPC.
        if (npc != aNpc)
        {
            npc = aNpc;
            trigger.CheckIfInCamp();
        }
        return npcIsInCamp;
    }

    public PatrolPath GetPathTo(NpcController.WalkToPlace place)
    {
        return GetPathTo(place, npc.transform.position);
    }

    public PatrolPath GetPathTo(NpcController.WalkToPlace place, Vector3 startPos)
    {
        // The first entry for the place wins; an unlisted place logs an error and returns null.
        for (int i = 0; i < nodeIdsTo.Count; ++i)
        {
            if (nodeIdsTo[i].name == place)
            {
                return GetPathTo(nodeIdsTo[i].id, startPos);
            }
        }

        Debug.LogError("Walk to place is not supported" + place, gameObject);
        return null;
    }

    public Vector3 GetPlacePosition(NpcController.WalkToPlace place)
    {
        for (int i = 0; i < nodeIdsTo.Count; ++i)
        {
            if (nodeIdsTo[i].name == place)
            {
                // Returns Vector3.zero when the place is not listed, which can also be a real
                // position.
                return nodesToCamp[nodeIdsTo[i].id].Position;
            }
        }

        return Vector3.zero;
    }

    /// <summary>
    /// Despite its name, targetPos is where the walk starts: the node nearest it becomes the search
    /// start, and targetNode the end.
    /// </summary>
    public PatrolPath GetPathTo(int targetNode, Vector3 targetPos, bool clearList = true)
    {
        isWalkingToCamp = true;

        int nearestNode = -1;
        // Nodes 10000000 or more squared units away are never picked; if none is nearer,
        // nearestNode stays -1 and GetPath fails on it.
        float nearestSqrDistance = 10000000f;

        for (var i = 0; i < nodesToCamp.Count; i++)
        {
            float d2 = (nodesToCamp[i].Position - targetPos).sqrMagnitude;
            if (nearestSqrDistance > d2)
            {
                nearestSqrDistance = d2;
                nearestNode = i;
            }
        }

        List<int> path = GetPath(targetNode, nearestNode);
        if (path != null)
        {
            if (clearList)
            {
                pathToCamp.patrolPoints.Clear();
            }
            // With clearList false the new points are appended after the existing ones, and offset
            // keeps the writes on the new entries.
            int offset = pathToCamp.patrolPoints.Count;
            for (var i = 0; i < path.Count; i++)
            {
                pathToCamp.patrolPoints.Add(new PatrolPoint());
                pathToCamp.patrolPoints[offset + i].position = nodesToCamp[path[i]].Position;
            }
            if (pathToCamp.patrolPoints.Count > 0)
            {
                Trigger2[] completeTriggers = { pathCompleteTrigger };
                // Only the final point carries the completion trigger.
                pathToCamp.patrolPoints[pathToCamp.patrolPoints.Count - 1].onPointReachedTriggers = completeTriggers;
            }

            return pathToCamp;
        }

        return null;
    }

    public PatrolPath GetPathTo(Vector3 targetPosition)
    {
        return GetPathTo(targetPosition, npc.transform.position);
    }

    public PatrolPath GetPathTo(Vector3 targetPosition, Vector3 startPos, bool clearList = true)
    {
        int nearestNode = -1;
        float nearestSqrDistance = 10000000f;

        for (var i = 0; i < nodesToCamp.Count; i++)
        {
            Vector3 targetToNode = nodesToCamp[i].Position;
            targetToNode -= targetPosition;

            float d2 = targetToNode.sqrMagnitude;
            if (nearestSqrDistance > d2)
            {
                nearestSqrDistance = d2;
                nearestNode = i;
            }
        }

        // nearestNode is the node nearest the target and is passed as the destination node.
        PatrolPath pathTo = GetPathTo(nearestNode, startPos, clearList);

        if (pathTo != null)
        {
            if (pathTo.patrolPoints.Count > 0)
            {
                // If the nearest node ends more than 1 unit from the target, the exact target is
                // appended and the completion triggers move to it, so they fire on arrival at the
                // target rather than at the node.
                if ((pathTo.patrolPoints[pathTo.patrolPoints.Count - 1].position - targetPosition).sqrMagnitude > 1f)
                {
                    var targetPoint = new PatrolPoint();
                    targetPoint.position = targetPosition;
                    PatrolPoint previousLast = pathTo.patrolPoints[pathTo.patrolPoints.Count - 1];
                    targetPoint.onPointReachedTriggers = previousLast.onPointReachedTriggers;
                    previousLast.onPointReachedTriggers = new Trigger2[0];
                    pathTo.patrolPoints.Add(targetPoint);
                }
            }
            else
            {
                // An empty path gets the target alone, with no completion trigger.
                var targetPoint = new PatrolPoint();
                targetPoint.position = targetPosition;
                pathTo.patrolPoints.Add(targetPoint);
            }
        }

        return pathTo;
    }

    public PatrolPath GetPathInCamp(int targetNode)
    {
        // Marks this as an in-camp walk, so arrival performs an action at lastNode instead of
        // switching state.
        isWalkingToCamp = false;

        int nearestNode = -1;
        float nearestSqrDistance = 10000000f;

        for (var i = 0; i < campNodes.Count; i++)
        {
            // The start is the camp node nearest the NPC's current position.
            float d2 = (campNodes[i].Position - npc.transform.position).sqrMagnitude;
            if (nearestSqrDistance > d2)
            {
                nearestSqrDistance = d2;
                nearestNode = i;
            }
        }

        List<int> path = GetCampPath(targetNode, nearestNode);
        if (path != null)
        {
            pathToCamp.patrolPoints.Clear();
            for (var i = 0; i < path.Count; i++)
            {
                pathToCamp.patrolPoints.Add(new PatrolPoint());
                pathToCamp.patrolPoints[i].position = campNodes[path[i]].Position;
            }
            if (pathToCamp.patrolPoints.Count > 0)
            {
                Trigger2[] completeTriggers = { pathCompleteTrigger };
                pathToCamp.patrolPoints[pathToCamp.patrolPoints.Count - 1].onPointReachedTriggers = completeTriggers;
            }

            return pathToCamp;
        }

        return null;
    }

    /// <summary>
    /// Searches from startNode over nodesToCamp, taking nodes first in, first out; each edge lowers
    /// a neighbour's cost and sets its predecessor when it gives a smaller total. Costs add squared
    /// edge lengths, so two 3-unit hops (9 + 9 = 18) beat one 5-unit hop (25). The route is read
    /// backwards from nodeToFind through the predecessors and then reversed; an unreached
    /// nodeToFind gives a route of just that node. Both indices must be valid, so a start of -1
    /// throws.
    /// </summary>
    private List<int> GetPath(int nodeToFind, int startNode)
    {
        List<int> closedList = new List<int>();
        List<int> sortedList = new List<int>();
        sortedList.Add(startNode);
        List<NodeLinker> nodeLinker = new List<NodeLinker>();
        List<int> path = new List<int>();
        for (var i = 0; i < nodesToCamp.Count; i++)
        {
            nodeLinker.Add(new NodeLinker());
            nodeLinker[i].distance = 10000000f;
            nodeLinker[i].previus = -1;
        }

        nodeLinker[startNode].distance = 0;

        while (sortedList.Count > 0)
        {
            int node = sortedList[0];
            sortedList.RemoveAt(0);
            closedList.Add(node);
            for (var i = 0; i < nodesToCamp[node].connections.Count; i++)
            {
                int newNode = nodesToCamp[node].connections[i];
                if (!closedList.Contains(newNode) && !closedList.Contains(newNode))
                {
                    // A node can be queued more than once before it is closed; each time it is
                    // taken, its edges are relaxed again.
                    sortedList.Add(newNode);
                }

                float tott = (nodesToCamp[node].Position - nodesToCamp[newNode].Position).sqrMagnitude + nodeLinker[node].distance;
                if (tott < nodeLinker[newNode].distance)
                {
                    nodeLinker[newNode].distance = tott;
                    nodeLinker[newNode].previus = node;
                }
            }
        }

        NodeLinker linker = nodeLinker[nodeToFind];
        path.Add(nodeToFind);
        while (linker.previus != -1)
        {
            path.Add(linker.previus);
            linker = nodeLinker[linker.previus];
        }

        List<int> returnPath = new List<int>();
        for (var i = 0; i < path.Count; i++)
        {
            returnPath.Add(path[path.Count - 1 - i]);
        }
        // path[0] is nodeToFind, so lastNode is always the destination.
        lastNode = path[0];

        return returnPath;
    }

    /// <summary>
    /// Same search as GetPath, run over campNodes.
    /// </summary>
    private List<int> GetCampPath(int nodeToFind, int startNode)
    {
        List<int> closedList = new List<int>();
        List<int> sortedList = new List<int>();
        sortedList.Add(startNode);
        List<NodeLinker> nodeLinker = new List<NodeLinker>();
        List<int> path = new List<int>();
        for (var i = 0; i < campNodes.Count; i++)
        {
            nodeLinker.Add(new NodeLinker());
            nodeLinker[i].distance = 10000000f;
            nodeLinker[i].previus = -1;
        }

        nodeLinker[startNode].distance = 0;

        while (sortedList.Count > 0)
        {
            int node = sortedList[0];
            sortedList.RemoveAt(0);
            closedList.Add(node);
            for (var i = 0; i < campNodes[node].connections.Count; i++)
            {
                int newNode = campNodes[node].connections[i];
                if (!closedList.Contains(newNode) && !closedList.Contains(newNode))
                {
                    sortedList.Add(newNode);
                }

                float tott = (campNodes[node].Position - campNodes[newNode].Position).sqrMagnitude + nodeLinker[node].distance;
                if (tott < nodeLinker[newNode].distance)
                {
                    nodeLinker[newNode].distance = tott;
                    nodeLinker[newNode].previus = node;
                }
            }
        }

        NodeLinker linker = nodeLinker[nodeToFind];
        path.Add(nodeToFind);
        while (linker.previus != -1)
        {
            path.Add(linker.previus);
            linker = nodeLinker[linker.previus];
        }

        List<int> returnPath = new List<int>();
        for (var i = 0; i < path.Count; i++)
        {
            returnPath.Add(path[path.Count - 1 - i]);
        }
        lastNode = path[0];

        return returnPath;
    }

    public PatrolPath GetTask()
    {
        var possibleTasks = new List<int>();
        for (var i = 0; i < campNodes.Count; i++)
        {
            // The node just used is skipped, so the NPC moves to a different spot.
            if (i == lastNode)
                continue;

            // A node qualifies only if it has at least one action and every action is FIDDLE or
            // GUARD: [GUARD] qualifies, while [GUARD, COOK] and [] do not.
            var isTask = campNodes[i].action.Length != 0;
            for (var j = 0; j < campNodes[i].action.Length; j++)
            {
                if (campNodes[i].action[j] != CampActions.CAMP_ACTION_FIDDLE &&
                    campNodes[i].action[j] != CampActions.CAMP_ACTION_GUARD)
                {
                    isTask = false;
                    break;
                }
            }

            if (isTask)
            {
                possibleTasks.Add(i);
            }
        }

        // Random.Range with ints excludes the upper bound; at least one node must qualify, since
        // an empty list has no index 0.
        int taskId = Random.Range(0, possibleTasks.Count);
        return GetPathInCamp(possibleTasks[taskId]);
    }

    public void NPCHasWalkedToCamp()
    {
        // Reads the kind of route built last: a route over nodesToCamp switches the NPC to moving
        // about camp, and an in-camp route performs one random action of the reached node, facing
        // the node's rotation.
        if (isWalkingToCamp)
        {
            npc.SetState(NpcController.State.MOVE_ABOUT_CAMP);
        }
        else
        {
            int id = Random.Range(0, campNodes[lastNode].action.Length);
            CampActions ca = campNodes[lastNode].action[id];
            npc.PreformCampAction(ca, campNodes[lastNode].rotation);
        }
    }

    public void NPCHasEntered()
    {
        npcIsInCamp = true;
    }

    public void NPCHasLeft()
    {
        npcIsInCamp = false;
    }

    public void ListenToQuest(Tutorial startingTutorial)
    {
    }
}
