/*
 * Moves this mask item onto a given button's world position, ignoring null.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuideItem : MonoBehaviour {


    public void SetFollowButton(Button followButton)
    {
        if (followButton == null)
        {
            return;
        }

        transform.position = followButton.transform.position;
        
    }
}
