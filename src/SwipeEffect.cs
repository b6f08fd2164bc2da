/*
 * Leaves a trail of pooled, fading sprites under the first touch while the GameController reports
 * pressing and holds at least one pressed colour.
 */
using UnityEngine;
using DG.Tweening;

public class SwipeEffect : MonoBehaviour
{
    public GameController gameController;

    public GameObject effectPrefab;

    public Transform effectTrans;

    private ReuseQueue<GameObject> reuseQueue;


    private Vector2 lastPosition = Vector2.zero;



    void Awake()
    {
        // Replaces any inspector value with the scene object named SwipeEffect.
        effectTrans = GameObject.Find("SwipeEffect").transform;
    }

    void Start()
    {
        // The lambda builds an effect that starts inactive under effectTrans, for the queue to
        // hand out.
        reuseQueue = new ReuseQueue<GameObject>(() =>
        {
            GameObject effect = GameObject.Instantiate(effectPrefab, Vector3.zero, Quaternion.Euler(Vector3.zero));
            effect.transform.SetParent(effectTrans);
            effect.SetActive(false);

            return effect;

        });
    }

    void Update()
    {

        if (gameController.startPressing && gameController.pressColor.Count > 0)
        {
            Vector2 pos = new Vector2();

            // Without a touch, pos stays at (0, 0).
            if (Input.touchCount > 0)
            {
                pos = Input.GetTouch(0).position;
            }


            // A new sprite spawns only after the touch has moved at least 10 screen pixels from
            // the last spawn.
            if (Vector2.Distance(lastPosition, pos) < 10)
                return;

            lastPosition = pos;

            Vector3 wPos = Camera.main.ScreenToWorldPoint(pos);
            wPos.z = 0;

            GameObject obj = reuseQueue.DequeueReuse();
            if (obj == null)
                return;

            obj.SetActive(true);
            obj.transform.position = wPos;

            SpriteRenderer render = obj.GetComponent<SpriteRenderer>();
            if (render != null)
            {
                Color rColor = gameController.pressColor[Random.Range(0, gameController.pressColor.Count)];
                // Tinted with a random pressed colour at half alpha.
                render.material.color = new Color(rColor.r, rColor.g, rColor.b, 0.5f);
            }



            obj.transform.localScale = new Vector3(0.02f, 0.02f, 0.02f);

            // Shrinks from 0.02 to nothing over 1.5 s, then goes back to the queue hidden.
            obj.transform.DOScale(Vector3.zero,1.5f).OnComplete(() =>
            {
                reuseQueue.EnqueueReuse(obj);
                obj.SetActive(false);
            }).SetAutoKill();

        }
    }
}
