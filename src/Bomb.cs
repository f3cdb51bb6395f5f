using System;
using DG.Tweening;
using UnityEngine;
using YCLib.Patterns;

/// <summary>
/// Drifts between target[0] and target[1] while bobbing and rocking. BoomReady stops the motion,
/// flashes the light for 1.2 s, and then calls Boom.
/// </summary>
public class Bomb : BaseBlock
{
    public Sprite[] sprites;

    public GameObject bombRadius;
    public GameObject booom;
    public SpriteRenderer spriteRenderer;
    public SpriteRenderer boomLight;
    public Transform boomTransform;

    [SerializeField]
    float[] target; // 폭탄이 움직일 곳 끝 점, 이 배열의 각 값을 기준으로 인덱스로 왔다갔다함
    float movingSpeed; // 폭탄 움직일 속도
    bool isLeft; // 좌로이동할지 우로이동할지

    // Bomb Spine
    bool isDown;
    bool isLeftSpine;

    int targetIndex; // 현재 target의 인덱스
    bool isIndexBack; // 인덱스 증가감소
    float preX;
    bool isBoom;

    public override void Init()
    {
        // 게임 좌우 끝부분 y:0을 기준으로 실제 월드 길이 가져오기(폰은 정중앙에 있음)
        float mainCamLeft = Camera.main.ScreenToWorldPoint(new Vector3(0, 0)).x + 2f;
        // Both edges are inset by 2 units so the bomb stays inside the screen.
        float mainCamRight = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0)).x - 2f;

        // 블럭 풀링 하는 방법마다 다르니 주의
        this.gameObject.SetActive(true);

        // 각 블럭의 인덱스로 데이터 컨버터의 프로퍼티에서 데이터 값 가져오기
        movingSpeed = blockParent.currentBlockData.movingSpeed;

        // 밝기 0f
        Color tempColor = boomLight.color;
        // The light starts invisible. BoomReady copies this colour as the "off" state of its
        // flash.
        tempColor.a = 0f;
        boomLight.color = tempColor;

        // 인덱스는 항상 1시작이고
        targetIndex = 1;
        // 오른쪽으로 나아가다가 target의 끝을 만나면 인덱스 감소하면서 왼쪽으로 감
        // 왼쪽 끝지점에서 다시 오르쪽으로 감
        isIndexBack = false;
        // Reset on every Init because pooled instances keep their field values.
        isBoom = false;
        isLeftSpine = false;

        bombRadius.SetActive(false);
        booom.SetActive(false);
        // SetOff hides this after an explosion, so a reused bomb has to show it again.
        boomTransform.gameObject.SetActive(true);

        // 실제 월드 길이는 보정값이라 2번째 자리에서 잘라줘야함
        mainCamLeft = (float)(Math.Truncate(mainCamLeft * 100)) * 0.01f;
        // Example: -2.8367 becomes -283.67, then -283, then -2.83. Truncation goes toward zero, so
        // both edges only move inward.
        mainCamRight = (float)(Math.Truncate(mainCamRight * 100)) * 0.01f;

        // 폭탄이 시작할 방향
        isLeft = UnityEngine.Random.Range(0, 2) == 0 ? true : false;
        // 폭탄이 움직이는 이펙트
        isDown = UnityEngine.Random.Range(0, 2) == 0 ? true : false;

        // Background index 1 selects the second sprite. Any other index selects the first.
        this.spriteRenderer.sprite = CameMove.currentBackgroundIndex == 1 ? sprites[1] : sprites[0];

        // 폭탄이 왼쪽으로 날아가려면, 끝점을 0에서 음수 쪽으로, 그리고 시작점을 정함, 최대 5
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

            // Mirror case: the bomb starts in the right half and its end point is clamped to the
            // inset left edge.
            if (target[1] <= mainCamLeft)
            {
                target[1] = mainCamLeft;
            }
        }

        // The bomb starts at target[0] with targetIndex 1, so the first leg heads toward
        // target[1].
        this.transform.localPosition = new Vector3(target[0], 0);
        // BoomReady grows this to 1.3, so a reused bomb needs it reset here.
        this.boomTransform.localScale = new Vector2(1f, 1f);

        // Bobs ±0.2 on local Y, taking 1 s per half cycle.
        GoUpDown(0.2f);

        // 폭탄 이동
        this.transform.DOMoveX(target[targetIndex], ReturnLength()/movingSpeed).SetEase(Ease.Linear).OnComplete(() => {
            NextIndex();
        });

        // Rocks ±5 degrees, taking 0.5 s per swing.
        SpineLeftRight(5f);
    }

    public override void Release()
    {
        // Killing all three tween targets stops the self-restarting OnComplete chains.
        this.transform.DOKill();
        this.boomTransform.DOKill();
        boomLight.DOKill();

        this.gameObject.SetActive(false);
    }

    public float ReturnLength()
    {
        // The distance is the same in both directions, so every leg runs at the same speed.
        float returnValue = System.Math.Abs(target[0] - target[1]);

        // 소수점 첫째 자리까지 올림
        return (float)System.Math.Ceiling(returnValue*10) * 0.1f;
    }

    void GoUpDown(float _length)
    {
        if (isDown)
        {
            // The flag is flipped before the tween starts, so the next call moves the other way.
            isDown = false;

            // 폭탄도 아래 위로 살짝 살짝 움직임
            this.transform.DOLocalMoveY(_length, 1).SetEase(Ease.Linear).OnComplete(() => {
                GoUpDown(_length);
            });
        }
        else if (!isDown)
        {
            isDown = true;

            // 폭탄도 아래 위로 살짝 살짝 움직임
            this.transform.DOLocalMoveY(-(_length), 1).SetEase(Ease.Linear).OnComplete(() => {
                GoUpDown(_length);
            });
        }
    }

    void SpineLeftRight(float _val)
    {
        if (isLeftSpine)
        {
            isLeftSpine = false;

            this.boomTransform.DORotate(new Vector3(0, 0, _val), 0.5f).OnComplete(() => {
                SpineLeftRight(_val);
            });
        }
        else if (!isLeftSpine)
        {
            isLeftSpine = true;

            this.boomTransform.DORotate(new Vector3(0, 0, -_val), 0.5f).OnComplete(() => {
                SpineLeftRight(_val);
            });
        }

    }

    void NextIndex()
    {   
        // With two targets the index alternates 1, 0, 1, 0.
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

        // 폭탄 이동
        this.transform.DOMoveX(target[targetIndex], ReturnLength()/movingSpeed).SetEase(Ease.Linear).OnComplete(() => {
            NextIndex();
        });
    }

    // 폭발준비
    public void BoomReady()
    {
        // Repeated triggers do not restart the countdown.
        if (isBoom) {
            return;
        }

        isBoom = true;

        // 소리
        Singleton<SoundManager>.Instance.PlayEffect(EffectSound.BoomTimer);

        // 폭발 시작 하면
        Color[] color = new Color[2];
        color[0] = boomLight.color;
        color[1] = boomLight.color;
        // color[0] is the fully lit light. color[1] keeps the current alpha.
        color[0].a = 1;

        // Stops the drift, the bob and the rocking so the shake and scale run on their own.
        this.transform.DOKill();
        this.boomTransform.DOKill();

        boomTransform.DOScale(new Vector3(1.3f, 1.3f, 1), 1.2f);
        boomTransform.DOShakePosition(1.2f, 0.3f, 10, 90);

        // Five 0.15 s steps (0.75 s) followed by six 0.075 s steps (0.45 s) make 1.2 s. This
        // matches the scale and shake durations.
        boomLight.DOColor(color[0], 0.15f).OnComplete(() => {
            boomLight.DOColor(color[1], 0.15f).OnComplete(() => {
                boomLight.DOColor(color[0], 0.15f).OnComplete(() => {
                    boomLight.DOColor(color[1], 0.15f).OnComplete(() => {
                        boomLight.DOColor(color[0], 0.15f).OnComplete(() => {
                            boomLight.DOColor(color[1], 0.075f).OnComplete(() => {
                                boomLight.DOColor(color[0], 0.075f).OnComplete(() => {
                                    boomLight.DOColor(color[1], 0.075f).OnComplete(() => {
                                        boomLight.DOColor(color[0], 0.075f).OnComplete(() => {
                                            boomLight.DOColor(color[1], 0.075f).OnComplete(() => {
                                                boomLight.DOColor(color[0], 0.075f).OnComplete(() => {
                                                    Boom();
                                                });
                                            });
                                        });
                                    });
                                });
                            });
                        });
                    });
                });
            });
        });

       

        bombRadius.SetActive(true); // 폭발 전 전기 이펙트
    }

    // 폭발
    public void Boom()
    {  
        // 폭발 전 전기 이펙트 끄기
        bombRadius.SetActive(false);

        Singleton<SoundManager>.Instance.PlayEffect(EffectSound.Booom);
        booom.SetActive(true);
        
        // Invoked by method name, so renaming SetOff breaks this call without a compile error.
        Invoke("SetOff", 0.2f);
    }

    public void SetOff()
    {   
        boomTransform.gameObject.SetActive(false);
    }


}
