/*
 * Sizes a letter tile to a square one sixth of the screen width. Through Shoot, it throws the tile
 * sideways while spinning, either rising first and then falling or falling at once to world y 0.
 * The vertical moves and scaling sit in a DOTween sequence whose end deactivates and destroys the
 * tile and runs the caller's callback.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LetterText : MonoBehaviour
{
    public GameManager gameManager;

    private void Start()
    {
        SetSize();
    }

    void Update()
    {
    }

    private void SetSize()
    {
        // The division is done on integers before the float conversion: a 1080 pixel wide screen
        // gives 180, and 1081 also gives 180.
        float width = Screen.width / 6;
        float height = width;

        var rectTransform = gameObject.GetComponent<RectTransform>();

        rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
        rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
    }

    public void Shoot(float xOffset, TweenCallback callback)
    {
        Vector2 minScale = new Vector2(0.2f, 0.2f);
        Vector2 maxScale = new Vector2(1f, 1f);

        gameObject.SetActive(true);
        var sequence = DOTween.Sequence();

        Vector2 currentPosition = gameObject.gameObject.transform.position;
        var rectTransform = gameObject.GetComponent<RectTransform>();

        // The endless spin and the horizontal move are standalone tweens outside the sequence, so
        // they do not set its length.
        var tweenerText1 = rectTransform.DORotate(new Vector3(0f, 0f, 360f), 0.6f, RotateMode.FastBeyond360)
            .SetEase(Ease.Linear).SetLoops(-1);

        float duration1 = 1.2f;
        var tweenerText2 = rectTransform.DOMoveX(currentPosition.x + xOffset, duration1)
            .SetEase(Ease.Linear);

        float targetY1 = 0;

        // The integer Random.Range excludes its maximum, so on a 1920 pixel screen offsetY lies
        // between -384 and 383.8; only non-negative values take the rising branch.
        float offsetY = Random.Range(-Screen.height, Screen.height) / 5f;
        if (offsetY >= 0)
        {
            // 先变小再变大
            rectTransform.localScale = minScale;
            // Rise time grows with height: offsetY 192 on that screen gives 0.3 * 192 / 384 = 0.15
            // seconds.
            float duration2 = 0.3f * offsetY / (Screen.height / 5);
            var tweenerText3 = rectTransform.DOMoveY(currentPosition.y + offsetY, duration2)
                .SetEase(Ease.OutCubic);
            sequence.Insert(0f, tweenerText3);
            var tweenerText3_1 = rectTransform.DOScale(maxScale, 0.5f);
            sequence.Insert(0f, tweenerText3_1);

            // The fall starts when the rise ends, so the sequence lasts duration2 + duration3, for
            // example 0.15 + 1.5 = 1.65 seconds.
            float duration3 = duration1 + 2 * duration2;
            var tweenerText4 = rectTransform.DOMoveY(targetY1, duration3)
                .SetEase(Ease.InCubic);
            sequence.Insert(duration2, tweenerText4);
            var tweenerText4_1 = rectTransform.DOScale(maxScale, duration3);
            sequence.Insert(duration2, tweenerText4_1);
        }
        else
        {
            // 不用变小再变大
            rectTransform.localScale = maxScale;
            // This move is inserted into the sequence, so its completion and callback wait for
            // the fall.
            var tweenerText5 = rectTransform.DOMoveY(targetY1, duration1)
                .SetEase(Ease.OutCubic);
            sequence.Insert(0f, tweenerText5);
        }

        sequence.OnComplete(() =>
        {
            gameObject.SetActive(false);
            Destroy(gameObject);
        });

        // The callback is appended after every inserted tween, so it fires when the last vertical
        // move ends.
        sequence.AppendCallback(callback);
    }
}
