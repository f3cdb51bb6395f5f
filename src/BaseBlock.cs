using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base for every pooled block. Init starts the block's behaviour, and Release must stop its tweens
/// and coroutines before the object goes back to the pool.
/// </summary>
public abstract class BaseBlock : MonoBehaviour
{
    /// <summary>
    /// 블럭에 있는 SpriteRenderer를 대입해주세요
    /// </summary>
    public List<SpriteRenderer> sprite;

    public BlockParent blockParent;
    
	// 블럭 활성화 시 호출됩니다
	// 블럭 동작 시작 시킬 때 호출해주세요
    public abstract void Init();
	 // 블럭 비활성화 시 호출
	 // 블럭 내에서 동작하던 코루틴이나, 트윈 전부 중지 후 호출
    public abstract void Release();

    public void DeleteBlock()
    {
        // Pushes the owning BlockParent into the pool, not this component.
        GameManager.instant.blockManager.blockObjPool.Push(this.blockParent, false);
    }

	// 이동 길이를 반환해줍니다
	// 날릴 때 랜덤으로 큽니다 = 랜덤모드시 블럭이 최대로 갈 수 있는 길이 반환해줌
	// 플랫같은애들 유용할듯
    public Vector2 ReturnMovingLength()
    {
        // Gives a (min, max) travel range from the start point. Callers pass x and y to
        // Random.Range to pick the end point.
        Vector2 movingLength = Vector2.zero;

        //블럭타입에 따라 이동 거리 선정
        //플레이어보다 큼
        if (this.blockParent.currentBlockData.gruop == "P2" ||
            this.blockParent.currentBlockData.gruop == "P2_N" ||
            this.blockParent.currentBlockData.gruop == "N2" ||
            this.blockParent.currentBlockData.gruop == "N2_N")
        {
            movingLength = new Vector2(4f, 5f);
        }
        //플레이어보다 작음
        else if (this.blockParent.currentBlockData.gruop == "P3" ||
            this.blockParent.currentBlockData.gruop == "P3_N" ||
            this.blockParent.currentBlockData.gruop == "N3" ||
            this.blockParent.currentBlockData.gruop == "N3_N")
        {
            movingLength = new Vector2(4f, 5f);
        }
        //사이즈 1
        else if (this.blockParent.currentBlockData.gruop == "P4" ||
            this.blockParent.currentBlockData.gruop == "P4_N" ||
            this.blockParent.currentBlockData.gruop == "N4" ||
            this.blockParent.currentBlockData.gruop == "N4_N")
        {
            // Screen width in world units at screen y 0.
            float targetX = 
                Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0)).x -
                Camera.main.ScreenToWorldPoint(new Vector3(0, 0)).x;
                
            // Example: a screen 10 world units wide gives a range of 4.5 to 6.
            movingLength = new Vector2(4.5f, targetX - 4f);
        }
        else
        {
            // Groups not listed above get the same 4 to 5 range.
            movingLength = new Vector2(4f, 5f);
        }

        return movingLength;
    }

}
