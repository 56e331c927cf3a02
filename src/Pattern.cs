/*
 * Builds trigger borders around a shape whose corners are this object's children. For each
 * consecutive pair of children, wrapping from the last to the first, it adds a tagged child with a
 * thin trigger BoxCollider spanning the edge and a Border classed as Exit, Entry or Side.
 */
using UnityEngine;

public class Pattern : MonoBehaviour
{
    [SerializeField] int exitBorderIndex = -1;
    public bool hasEntryPoint = true;

    private void Awake()
    {
        int pointsCount = transform.childCount;
        // The default exit edge is pointsCount / 2 - 1; for example, 6 points give edge 2, from
        // child 2 to child 3. A non-negative exitBorderIndex overrides it.
        int exitBorderNum = pointsCount / 2 - 1;
        if (exitBorderIndex >= 0)
        {
            exitBorderNum = exitBorderIndex;
        }

        // childCount is read before the loop, so the border children added here are never iterated
        // as corner points.
        for (int i = 0; i < pointsCount; i++)
        {
            var startPoint = transform.GetChild(i);
            var endPoint = (i + 1 != pointsCount) ? transform.GetChild(i + 1) : transform.GetChild(0);
            var borderPos = Vector3.Lerp(startPoint.localPosition, endPoint.localPosition, 0.5f);

            // Without an entry point the closing edge from the last child back to the first is
            // skipped, leaving an open chain of Side borders.
            if (i + 1 == pointsCount && !hasEntryPoint)
            {
                break;
            }

            var borderObj = new GameObject(startPoint.name + "_" + endPoint.name);
            borderObj.tag = GameLogic.TAG_BORDER;
            borderObj.transform.SetParent(transform);
            borderObj.transform.localPosition = borderPos + new Vector3(0, borderObj.transform.localScale.y, 0);

            var lookDir = (endPoint.localPosition - startPoint.localPosition).normalized;

            var lookRot = Quaternion.LookRotation(lookDir);
            borderObj.transform.localRotation = lookRot;

            var borderCollider = borderObj.AddComponent<BoxCollider>();
            borderCollider.isTrigger = true;
            borderCollider.size = new Vector3(0.5f, 1, Vector3.Distance(startPoint.localPosition, endPoint.localPosition));

            var borderComponent = borderObj.AddComponent<Border>();

            if (hasEntryPoint)
            {
                if (i == exitBorderNum)
                {
                    borderComponent.borderType = Border.Type.Exit;
                }
                else if (i == pointsCount - 1)
                {
                    borderComponent.borderType = Border.Type.Entry;
                }
                else
                {
                    borderComponent.borderType = Border.Type.Side;
                }
            }
            else
            {
                borderComponent.borderType = Border.Type.Side;
            }
        }
    }
}
