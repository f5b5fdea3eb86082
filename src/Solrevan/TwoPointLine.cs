/*
 * Draws a dotted line between two transforms by spawning dot prefabs one at a time over about a
 * second. SetLine loads the line prefab, instantiates it and calls StartBuild, which stores the
 * endpoints, spacing and colour and starts the Build coroutine. Build removes any earlier dots,
 * then places new ones evenly along the segment under this object. Awake finds default endpoints
 * among the children and a default dot prefab, and pressing Q rebuilds the line.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Solrevan
{
    public class TwoPointLine : MonoBehaviour
    {
        Transform FirstPoint;
        Transform SecondPoint;

        public GameObject srcDot;
        public Color dotColor;

        public float distBetwDots = 0.1f;

        List<GameObject> list_dots = new List<GameObject>();

        float time = 1f;

        static GameObject srcDotLine;

        public static void SetLine(Transform _startPos, Transform _endPos, float distBetwDots = 0.5f, Color _col = default(Color))
        {
            // srcDotLine is static, so the prefab is loaded once and shared by every line created
            // afterwards.
            if (!srcDotLine)
            {
                srcDotLine = Resources.Load("TwoPointLine/TwoPointLine") as GameObject;
            }
            GameObject go = Instantiate(srcDotLine);
            // When the start transform has no parent, the new line stays at the scene root.
            if (_startPos.transform.parent)
            {
                go.transform.parent = _startPos.transform.parent;
            }
            TwoPointLine tpl = go.GetComponent<TwoPointLine>();
            tpl.StartBuild(_startPos, _endPos, distBetwDots, _col);
        }

        private void Awake()
        {
            // Passing true includes inactive children; StartBuild later overwrites these points
            // with the transforms it is given.
            Transform[] tr_arr = GetComponentsInChildren<Transform>(true);

            foreach (Transform tr in tr_arr)
            {
                if (tr.name == "FirstPoint")
                {
                    FirstPoint = tr;
                }
                else if (tr.name == "SecondPoint")
                {
                    SecondPoint = tr;
                }
            }
            // A dot prefab assigned in the inspector takes priority over the Resources default.
            if (!srcDot)
            {
                srcDot = Resources.Load("TwoPointLine/Dot") as GameObject;
            }
        }

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Q))
            {
                Debug.Log("KeyCode.Q");
                // Rebuilds from the current points; Build destroys the dots already placed before
                // spawning new ones.
                StartCoroutine(Build()); 
            }
        }

        /// <summary>
        /// Построить линию пробелов
        /// </summary>
        public void StartBuild(Transform _startPos, Transform _endPos, float _distBetwDots = 0.5f, Color _col = default(Color))
        {
            // Without a colour the dots keep the inspector's.
            if (_col != default(Color))
            {
                dotColor = _col;
            }
            FirstPoint = _startPos;
            SecondPoint = _endPos;
            distBetwDots = _distBetwDots;
            StartCoroutine(Build());
        }

        IEnumerator Build()
        {
            foreach (var d in list_dots)
            {
                Destroy(d);
            }
            list_dots.Clear();

            // Converting to Vector2 drops z, so depth affects neither the direction nor the
            // distance.
            Vector2 dir = SecondPoint.position - FirstPoint.position;
            float distBetwStartEnd = Vector2.Distance(SecondPoint.position, FirstPoint.position);
            // The division truncates, so a distance shorter than the spacing yields zero dots. For
            // example, a distance of 2 with spacing 0.5 gives 4 dots.
            int count = (int)(distBetwStartEnd / distBetwDots);
            for (int i = 0; i < count; i++)
            {
                GameObject go = Instantiate(srcDot);
                SpriteRenderer[] sr_arr = go.GetComponentsInChildren<SpriteRenderer>(true);
                foreach (var sr in sr_arr)
                {
                    sr.color = dotColor;
                }
                // The offset is i/count of the segment with i running from 0 to count-1, so the
                // first dot sits on the start point and none sits on the end. With 4 dots over 2
                // units they land at 0, 0.5, 1 and 1.5.
                go.transform.position = (Vector2)FirstPoint.position + dir * i / count;
                go.transform.parent = transform;
                list_dots.Add(go);
                // Spreads the dots across roughly time seconds in total, so 4 dots appear 0.25 s
                // apart.
                yield return new WaitForSeconds(time / count);
            }
        }

        private void OnDrawGizmos()
        {
            // Only FirstPoint is checked before SecondPoint is read.
            if (FirstPoint)
            {
                Gizmos.DrawLine(FirstPoint.position, SecondPoint.position);
            }
        }
    }
}
