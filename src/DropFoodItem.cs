/*
 * Runs a UI food icon that the player drags onto a customer. SetData loads a dish and shows the
 * icon, SetNull clears and hides it, and IsNull reports an empty slot because the icon is
 * inactive. InitItemInfo must run first, because it caches the Image and the rest position and
 * rotation that every reset returns to. When a drag ends over an object with the target tag, the
 * icon hides if the PersonClient above that object wants the same dish Id, and flies back
 * otherwise. In both cases the stored callback then gets the slot index, dish and client.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DropFoodItem : DropItemBase
{
    private Image img_Food;
    private int currentFoodDataIndex;
    private string targetTag;
    private Vector3 eu_SelfInit;
    private Vector3 vec_InitPos;
    private FoodData currentFoodData;
    private PersonClient personClient;
    /// <summary>
    /// Optional handler supplied by SetData and cleared by SetNull; the client argument can be null
    /// when the tagged object has no PersonClient parent.
    /// </summary>
    private Action<int, FoodData, PersonClient> collisionEvent;

    [HideInInspector]
    public bool IsNull
    {
        get
        {
            return !img_Food.gameObject.activeSelf;
        }
    }

    public override void InitItemInfo()
    {
        base.InitItemInfo();

        img_Food = transform.GetComponent<Image>();
        vec_InitPos = transform.localPosition;
        img_Food.gameObject.SetActive(false);
        eu_SelfInit = transform.localEulerAngles;
    }


    public void SetData(FoodData foodData, int fooddataindex, string targettag, Action<int, FoodData, PersonClient> collisionComplete = null)
    {
        currentFoodData = foodData;
        currentFoodDataIndex = fooddataindex;
        img_Food.sprite = SpriteAssestComponent.Instan.GetFootSprite(currentFoodData.Icon);
        targetTag = targettag;
        transform.localPosition = vec_InitPos;
        transform.localEulerAngles = eu_SelfInit;
        collisionEvent = collisionComplete;
        img_Food.gameObject.SetActive(true);
    }

    public void SetNull()
    {
        // Index -1 and a null dish mark that no dish is held.
        currentFoodDataIndex = -1;
        currentFoodData = null;
        transform.localPosition = vec_InitPos;
        transform.localEulerAngles = eu_SelfInit;
        img_Food.gameObject.SetActive(false);
        targetTag = string.Empty;
        collisionEvent = null;
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        base.OnBeginDrag(eventData);
        // Cleared so that a client found by an earlier drag is not reused.
        personClient = null;
        SoundSystem.PlaySound(40);
        // The dragged icon stops catching raycasts, so pointerCurrentRaycast at drop reports the
        // object under it rather than the icon itself; every branch of OnEndDrag turns it back on.
        img_Food.raycastTarget = false;
    }

    public override void OnDrag(PointerEventData eventData)
    {
        base.OnDrag(eventData);
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        base.OnEndDrag(eventData);
        if (eventData == null || eventData.pointerCurrentRaycast.gameObject == null)
        {
            ReturnTween();
            img_Food.raycastTarget = true;
            return;
        }

        if (eventData.pointerCurrentRaycast.gameObject.tag == targetTag)
        {
            personClient = eventData.pointerCurrentRaycast.gameObject.GetComponentInParent<PersonClient>();
            // A match needs the client's own dish Id to equal this item's. A client wanting
            // another dish, or a tagged object without a PersonClient, sends the icon back, but
            // the callback below still fires.
            if (personClient != null && personClient.CurrentFoodData!= null && personClient.CurrentFoodData.Id == currentFoodData.Id)
            {
                img_Food.gameObject.SetActive(false);
                img_Food.transform.localPosition = vec_InitPos;
            }
            else
            {
                ReturnTween();
            }
            collisionEvent?.Invoke(currentFoodDataIndex, currentFoodData, personClient);
        }
        else
        {
            ReturnTween();
        }
        img_Food.raycastTarget = true;
    }

    private void ReturnTween()
    {
        // Moves back to the cached rest position in 0.2 s, then sets scale to one over 0.15 s.
        transform.DOLocalMove(vec_InitPos, 0.2f).OnComplete(() =>
        {
            transform.DOScale(Vector3.one, 0.15f);
        });
    }
}
