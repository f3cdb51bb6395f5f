using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Moves between two x end points the same way Bomb does. kind decides the size, the sprite and how
/// it spins.
/// </summary>
public class MovingEnemy : BaseBlock
{
	public float minLength;
	public float enemyRollingSpeed;
	public LineRenderer line;
	public Sprite[] sprites;
	
	[SerializeField]
	float[] target; // 블럭이 움직일 곳 끝 점, 이 배열의 각 값을 기준으로 인덱스로 왔다갔다함
	[SerializeField]
	BLOCK_KIND kind;

    float movingSpeed; // 블럭 움직일 속도
	float rollingSpeed;
	bool isLeft; // 좌로이동할지 우로이동할지

	int targetIndex; // 현재 target의 인덱스
    bool isIndexBack; // 인덱스 증가감소
	float preX;

	public Gradient[] colors;
   

    public override void Init()
    {	
		// 블럭의 추가적인 정보는 blockParent에서 들어있음
		// blockParent.currentBlockData.length; -> 이런식으로 데이터 가져옴

		float length = blockParent.currentBlockData.length;

		// 게임 좌우 끝부분 y:0을 기준으로 실제 월드 길이 가져오기(폰은 정중앙에 있음)
        float mainCamLeft = Camera.main.ScreenToWorldPoint(new Vector3(0, 0)).x + 2f + length*0.5f;
        // The inset is 2 units plus half the block length, so the whole block stays on screen.
        float mainCamRight = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0)).x - 2f - length*0.5f;

        // 각 블럭의 인덱스로 데이터 컨버터의 프로퍼티에서 데이터 값 가져오기
        movingSpeed = blockParent.currentBlockData.movingSpeed;
		rollingSpeed = blockParent.currentBlockData.rotateSpeed;

		// A random sign picks the rolling direction.
		rollingSpeed = UnityEngine.Random.Range(0, 2) == 0 ? -rollingSpeed : rollingSpeed;

        // 인덱스는 항상 1시작이고
        targetIndex = 1;
        // 오른쪽으로 나아가다가 target의 끝을 만나면 인덱스 감소하면서 왼쪽으로 감
        // 왼쪽 끝지점에서 다시 오르쪽으로 감
        isIndexBack = false;
		
		// 실제 월드 길이는 보정값이라 2번째 자리에서 잘라줘야함
        mainCamLeft = (float)(Math.Truncate(mainCamLeft * 100)) * 0.01f;
        // Truncation goes toward zero, so both edges only move inward. Example: 2.468 becomes
        // 2.46.
        mainCamRight = (float)(Math.Truncate(mainCamRight * 100)) * 0.01f;

        // 블럭이 시작할 방향
        isLeft = UnityEngine.Random.Range(0, 2) == 0 ? true : false;

        // 왼쪽에서 시작하면 시작점을 왼쪽 절반에서 정하고 끝점은 오른쪽으로, 반대도 마찬가지
        if (isLeft)
        {
            // 시작점
            target[0] = UnityEngine.Random.Range(mainCamLeft, 0);
            // 끝점
            target[1] = UnityEngine.Random.Range(target[0] + ReturnMovingLength().x, target[0] + ReturnMovingLength().y);

            // Clamping to the inset right edge can make the leg shorter than the
            // ReturnMovingLength minimum.
            if (target[1] >= mainCamRight)
            {
                target[1] = mainCamRight;
            }
        }
        else if (!isLeft)
        {
            // 시작점
            target[0] = UnityEngine.Random.Range(0, mainCamRight);
           // 끝점
            target[1] = UnityEngine.Random.Range(target[0] - ReturnMovingLength().y , target[0] - ReturnMovingLength().x);

            // Mirror case: the block starts in the right half and its end point is clamped to the
            // inset left edge.
            if (target[1] <= mainCamLeft)
            {
                target[1] = mainCamLeft;
            }
        }

        // The block starts at target[0], and the first leg heads toward target[1].
        this.transform.localPosition = new Vector3(target[0], 0);
		// A random multiple of 30 degrees, from 0 to 330.
		this.transform.eulerAngles = new Vector3(0f, 0f, UnityEngine.Random.Range(0, 12) * 30);
		
		// Point i reads target[i], so positionCount must not exceed target.Length.
		for (int i = 0; i < line.positionCount; i++)
		{
			line.SetPosition(i, new Vector3(target[i], this.transform.position.y));
		}

        // 블럭 이동
		if (kind == BLOCK_KIND.P_MOVING || kind == BLOCK_KIND.N_MOVING)
		{
			// Only the first leg's ease depends on kind. NextIndex always uses Linear.
			this.transform.DOMoveX(target[targetIndex], ReturnLength()/movingSpeed).SetEase(Ease.Linear).OnComplete(() => {
            NextIndex();
			});

			if (kind == BLOCK_KIND.P_MOVING)
			{
				// Scale x follows the block length. Example: length 2 gives a scale of (2, 1.5).
				this.transform.localScale = new Vector3(length, 1.5f, 1);
			}
			else if (kind == BLOCK_KIND.N_MOVING)
			{
				// Example: length 2 gives a sprite width of 7.5 and a collider width of 7.0.
				this.GetComponent<SpriteRenderer>().size = new Vector2(3.5f*length + 0.5f, 1);
				this.GetComponent<BoxCollider2D>().size = new Vector2(3.4f*length + 0.2f, 0.6f);
			}
		}
		else
		{
			this.transform.DOMoveX(target[targetIndex], ReturnLength()/movingSpeed).OnComplete(() => {
            NextIndex();
			});
		}

		// N_GEAR and N_MOVING keep their own sprite. Every other kind needs a sprite for each
		// background index.
		if (kind != BLOCK_KIND.N_GEAR && kind != BLOCK_KIND.N_MOVING)
		{
			this.gameObject.GetComponent<SpriteRenderer>().sprite = sprites[CameMove.currentBackgroundIndex];
		}

		preX = this.transform.position.x;
		line.colorGradient = colors[CameMove.currentBackgroundIndex];
        // The block is activated only after it is fully set up.
        this.gameObject.SetActive(true);
    }

    public override void Release()
    {
        this.transform.DOKill();
        this.gameObject.SetActive(false);
    }

    void Update()
    {
		if (kind == BLOCK_KIND.P_MOVING || kind == BLOCK_KIND.N_MOVING)
		{
			// Rolls at rollingSpeed × 50 degrees per second.
			this.transform.Rotate(new Vector3(0, 0, rollingSpeed * Time.deltaTime * 50f));
		}
		else
		{
			// Other kinds spin at the fixed enemyRollingSpeed with the opposite sign.
			this.transform.Rotate(new Vector3(0, 0, -enemyRollingSpeed * Time.deltaTime * 50f));

			
			preX = this.transform.position.x;
		}    
	}

    /// <summary>
    /// With two targets the index alternates 1, 0, 1, 0.
    /// </summary>
    void NextIndex()
    {   
        if (!isIndexBack)
        {
            // 가장 먼 왼쪽 끝지점에 도달하면
            if (targetIndex == (target.Length - 1))
            {
                isIndexBack = true;
                targetIndex--;
            }
            else
            {
                targetIndex++;
            }
        }
        else
        {
            // 가장 먼 오른쪽 끝지점에 도달하면
            if (targetIndex == 0)
            {
                isIndexBack = false;
                targetIndex++;
            }
            else
            {
                targetIndex--;
            }
        }

        // 블럭 이동
        this.transform.DOMoveX(target[targetIndex], ReturnLength()/movingSpeed).SetEase(Ease.Linear).OnComplete(() => {
            NextIndex();
        });
    }

    // 이동 길이를 반환
    public float ReturnLength()
    {
        float returnValue = System.Math.Abs(target[0] - target[1]);

        // 소수점 첫째 자리까지 올림
        return (float)System.Math.Ceiling(returnValue*10) * 0.1f;
    }
}
