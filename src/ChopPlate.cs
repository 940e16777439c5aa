/*
 * Animates a plate in the chopping UI and the food image on it. OnEnterTween hides and shrinks the
 * food image, then slides the plate to a given position. OnSetPlateFoodItemData shows the step's
 * result sprite, grows it and moves it to a marker point. After a 0.7 s pause the plate slides
 * back to the position cached in Awake, and then the stored callback runs. Awake must run first,
 * because every tween returns to the positions it caches.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ChopPlate : MonoBehaviour
{
  private Image img_Food;
  private RectTransform rect_Food;
  private Vector3 pos_ImgFoodInit;
  private Vector3 pos_ImgFoodTarget;
  private Vector3 pos_SelfInit;
  private Sequence plateTipsTween;
  private Action event_Level;
  /// <summary>
  /// The food image is shown at this scale while the plate enters, then grown to size_Big (1.0)
  /// once the food is shown.
  /// </summary>
  private float size_Small = 0.8f;
  private float size_Big = 1.0f;

  public void Awake()
  {
    img_Food = transform.Find("Food_Img").GetComponent<Image>();
    rect_Food = img_Food.transform.GetComponent<RectTransform>();
    pos_ImgFoodInit = img_Food.transform.localPosition;
    pos_ImgFoodTarget = transform.Find("FoodImgTargetPos").localPosition;
    pos_SelfInit = transform.localPosition;
  }

  /// <summary>
  /// 盘子进入
  /// </summary>
  public void OnEnterTween(Vector3 targetPos, Action onComplete = null)
  {
    // The image is reset before the plate moves, so the grown, moved food from an earlier step
    // never appears on entry.
    img_Food.gameObject.SetActive(false);
    img_Food.transform.localPosition = pos_ImgFoodInit;
    img_Food.transform.localScale = Vector3.one * size_Small;
    transform.DOLocalMove(targetPos, 0.3f).OnComplete(() =>
    {
      onComplete?.Invoke();
    });
  }
  public void OnSetPlateFoodItemData(StepData stepData, Action complete = null)
  {
    if (plateTipsTween != null && plateTipsTween.IsPlaying())
    {
      plateTipsTween.Kill();
    }
    // The callback is kept in a field because OnLevelTween is started later through Invoke by
    // name, which cannot pass arguments.
    event_Level = complete;
    SoundSystem.PlaySound(23);
    img_Food.sprite = SpriteAssestComponent.Instan.GetChopFoodItemSprite(stepData.AfterPic);
    img_Food.SetNativeSize();
    if (img_Food.sprite != null)
    {
      // After SetNativeSize, the rect is sized to the full pixel width and height of the sprite's
      // texture, but only when a sprite was found.
      rect_Food.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, img_Food.sprite.texture.width);
      rect_Food.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, img_Food.sprite.texture.height);
    }
    img_Food.gameObject.SetActive(true);
    OnFoodImgTween(() =>
    {
      // Invoke finds the method by its name string, so renaming OnLevelTween silently stops the
      // plate from leaving.
      Invoke("OnLevelTween", 0.7f);
    });
  }

  private void OnFoodImgTween(Action complete = null)
  {
    img_Food.transform.DOLocalMove(pos_ImgFoodTarget, 0.25f).SetEase(Ease.InCubic);
    img_Food.transform.DOScale(Vector3.one * size_Big, 0.25f).SetEase(Ease.InCubic)
    .OnComplete(() =>
    {
      complete?.Invoke();
    });
  }

  private void OnLevelTween()
  {
    transform.DOLocalMove(pos_SelfInit, 0.5f).OnComplete(() =>
    {
      event_Level?.Invoke();
    });
  }

  public void OnClose()
  {
    transform.localPosition = pos_SelfInit;
  }
}
