/*
 * One friend row of the invite popup. Configure stores the friend data, shows its invName, loads
 * the avatar texture asynchronously into the avatar background, and routes the apply button's tap
 * to the Invite callback with that friend's data.
 */
using UnityEngine;
using System;
using BravelandOnline.Core;
using BravelandOnline;

public class VkInvitePopupSlot : MonoBehaviour 
{
    public PPOpacityController opacityController;
    public PPTextMesh description;

    public PPBackgroundArea avatarBackground;

    public PPButtonBase applyButton;

    public Action<FriendData> Invite;

    public TasksProgress progress { get; private set; }
    public int numTask{get; private set;}

    FriendData _data;

    public void Configure(FriendData friend)
    {
        _data = friend;

        description.text = _data.invName;

        applyButton.Tap = OnInvitePressed;

        var material = new PPInstanceMaterial(Shader.Find("PPTech/Sprite"));
        // Retina displays get the large avatar URL and other displays the normal one.
        var url = PPGraphicsCore.current.isRetina ? _data.avaUrlLarge : _data.avaUrlNormal;
        material.SetTexture("_MainTex", url, PPTextureStorage.Temporarily, PPTextureLoadingMode.Async);
        avatarBackground.SetMaterial(material);
        material.Release();
    }


    void OnInvitePressed(PPButtonBase button)
    {
        if(Invite != null)
        {
            Invite(_data);
        }
    }


}
