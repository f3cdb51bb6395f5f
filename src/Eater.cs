/*
 * Spinning obstacle that swallows the player and shoots them back out. Init places it at a random
 * X inside the camera edges less 3 units, with a random spin direction, and Update spins it while
 * it is not eating. Eating pulls the player in and turns the eater to a random angle. Disgorge
 * then fires the player out, and timed Invokes give back control and reset the eater.
 */
using System;
using DG.Tweening;
using UnityEngine;
using YCLib.Patterns;

public class Eater : BaseBlock
{   
    public bool isEating;
    public SpriteRenderer spriteRenderer;
    public Sprite[] sprites;
    public Animator myAnim;
    float rotateSpeed;
    CircleCollider2D myCircle; 
    EdgeCollider2D myEdge;

    public override void Init()
    {
        // 게임 좌우 끝부분 y:0을 기준으로 실제 월드 길이 가져오기(폰은 정중앙에 있음)
        float mainCamLeft = Camera.main.ScreenToWorldPoint(new Vector3(0, 0)).x + 3f;
        float mainCamRight = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0)).x - 3f;
        
        // Colliders are cached once, before EatSetting, which needs them.
        if (myCircle == null)
        {
            myCircle = this.GetComponent<CircleCollider2D>();
        }
        if (myEdge == null)
        {
            myEdge = this.GetComponent<EdgeCollider2D>();
        }

        // The random sign picks clockwise or counterclockwise spin at the data's speed.
        rotateSpeed = (UnityEngine.Random.Range(0, 2) == 0 ? 1 : -1) * blockParent.currentBlockData.rotateSpeed;
        this.transform.localPosition = new Vector3(UnityEngine.Random.Range(mainCamLeft, mainCamRight), 0);
        this.transform.localEulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(0, 360));


        this.EatSetting();
        this.spriteRenderer.sprite = CameMove.currentBackgroundIndex == 1 ? sprites[1] : sprites[0];
        this.gameObject.SetActive(true); // 블럭이 게임에 뜨는 시기를 등록한 후 활성화
        
        myAnim.PlayInFixedTime("Wait");
    }

    public override void Release()
    {
        
    }

    void Update()
    {
        if (!isEating)
        {
            // Scaled by deltaTime*60 so rotateSpeed acts as degrees per frame at 60 frames per
            // second.
            this.transform.Rotate(new Vector3(0, 0, rotateSpeed * Time.deltaTime * 60f));
        }
    }

    public void EatSetting()
    {
        spriteRenderer.sortingLayerName = "Object";
        isEating = false;
        myCircle.isTrigger = false;
        myEdge.isTrigger = false;
    }

    public void PlayerSetting()
    {
        GameManager.instant.controlManager.isPossibleTouch = true;
    }

    public void Eating()
    {   
        // Repeat calls during one swallow are ignored until EatSetting clears the flag.
        if (isEating)
        {
            return;
        }

        Player player = GameManager.instant.player;
        isEating = true;
        spriteRenderer.sortingLayerName = "Temp";

        // 플레이어 포지션을 이 이터 포지션으로 보내고
        player.transform.DOMove(this.transform.position, 0.3f).OnComplete(() => {
            // 이 이터 회전 시키고
            this.transform.DORotate(new Vector3(0, 0, UnityEngine.Random.Range(0, 360)), 0.3f).OnComplete(() => {
                // 토한다
                Disgorge();
            });
        });
        // Physics is off so the player simply follows the move tween.
        player.myRigid.simulated = false;
        player.myRigid.velocity = Vector2.zero;

        GameManager.instant.controlManager.isPossibleTouch = false;
        

        // As triggers the colliders no longer push the player while it sits inside.
        myCircle.isTrigger = true;
        myEdge.isTrigger = true;
        myAnim.PlayInFixedTime("Eat", 0);
    }

    public void Disgorge()
    {
        Player player = GameManager.instant.player;

        player.myRigid.simulated = true;
        // 여기서 this.transform.GetChild(0)은 기준이 되는 transform
        player.myRigid.AddForce(-(this.transform.position - this.transform.GetChild(0).position).normalized * 5000);
        Singleton<SoundManager>.Instance.PlayEffect(EffectSound.Shoot);

        // 제어권 시간 체크 (실행 0.2초후에 제어 가능, 1초후에 토효과 끝)
        Invoke("PlayerSetting", 0.2f);
        Invoke("EatSetting", 1);
        myAnim.PlayInFixedTime("Shoot", 0);
    }
}
