/*
 * Moves a block back and forth between two points 2 units either side of a given position, giving
 * it a random one of two tags and the matching sprite. Init builds the points and the line path,
 * then TargetingNextPoint keeps a tween chain running that turns round at each end.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class Block : MonoBehaviour
{
    public string[] objTag;
    public Sprite[] sprites;

    public LineRenderer root;

    public List<Vector3> pointList = new List<Vector3>();
    private int pointIndex = 0;

    public bool isRevers = false;
    public float moveTime = 5f;
    private bool isMoveblock = false;

    /// <summary>
    /// Snaps to the current path point, steps the index toward the far end (reversing at either
    /// end), then tweens there over moveTime and calls itself again.
    /// </summary>
    private void TargetingNextPoint()
    {   
        this.transform.position = root.GetPosition(pointIndex);
       
        if (!isRevers)
        {
            if (pointIndex == pointList.Count - 1)
            {
                pointIndex -= 1;
                isRevers = true;
            }
            else
            {
                pointIndex += 1;
            }
        }
        else
        {
            if (pointIndex == 0)
            {
                pointIndex += 1;
                isRevers = false;
            }
            else
            {
                pointIndex -= 1;
            }
        }
        
        this.transform.DOMove(pointList[pointIndex], moveTime).OnComplete(() =>
        {
            TargetingNextPoint();
        });
    }

    public void Init(Vector3 pos)
    {
        int randTag = Random.Range(0, 2);

        // Stops the old tween chain so a reused block does not keep following its earlier points.
        this.transform.DOKill();
        this.gameObject.tag = objTag[randTag];
        this.gameObject.GetComponent<SpriteRenderer>().sprite = sprites[randTag];

        pointList.Clear();

        this.transform.position = pos;
        isMoveblock = true;

        // Subtracting (-2, 0) puts the first point 2 units right of pos; the second is 2 units
        // left.
        pointList.Add(this.transform.position - new Vector3(-2f, 0f));
        pointList.Add(this.transform.position - new Vector3(2f, 0f)); 

        root.SetPositions(pointList.ToArray());

        TargetingNextPoint();
    }
}
