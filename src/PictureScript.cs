/*
 * A picture that sits at either goodTrans or badTrans. A use moves it back to the good spot only
 * once, and SetState chooses the spot: 1 for good and any other value for bad.
 */
using UnityEngine;

public class PictureScript : InteractiveObject
{
    public Transform goodTrans;
    public Transform badTrans;
    private bool isGood = true;

    protected override void Start()
    {
        if (isGood)
        {
            isFinished = true;
        }
        base.Start();
        UpdateTrans();
    }

    public override void Use()
    {
        if (!isGood)
        {
            SoundScript.PlaySound(SoundScript.Item);
            isGood = true;
            isFinished = true;
            UpdateTrans();
        }
    }


    public override bool isActive()
    {
        return isGood;
    }

    public override void SetState(int value)
    {
        isGood = isFinished = value==1;
        UpdateTrans();
    }

    private void UpdateTrans()
    {
        // Without both transforms, the picture stays where it was placed in the scene.
        if (goodTrans!=null && badTrans!=null)
        {
            transform.position = isGood ? goodTrans.position : badTrans.position;
            transform.rotation = isGood ? goodTrans.rotation : badTrans.rotation;
        }
    }
}
