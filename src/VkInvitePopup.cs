/*
 * A paged list of the player's VK friends, SlotsNum per page, each with an invite button.
 * OnConfigure starts at page 0 and runs GetFriends, which fetches one page through the VK register
 * provider behind a loading popup and passes the result to SetSlots. SetSlots rebuilds the slot
 * objects and enables or disables the scroll buttons. Both scroll buttons call OnScrollTap, which
 * moves _startIndex by the button's Index and fetches again; _lastPage records that a fetch past
 * the end came back empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BravelandOnline.Core;
using BravelandOnline;
using PPTech;
using LitJson;


public class VkInvitePopup : Popup
{

    public VkInvitePopupSlot slotPrototype;
    public Transform[] taskContainers;
    public Transform tasksParent;
    public PPTextMesh[] times;
    public PPButtonBase okButton;

    public PPButtonBase upButton;
    public PPButtonBase downButton;

    public CooldownTaskUpdatePopup popupPrototype;

    static int SlotsNum = 3;

    BravelandOnline.VKRegisterProvider provider;

    List<VkInvitePopupSlot> _slots;
    /// <summary>
    /// A page number, not a friend offset; GetFriends multiplies it by SlotsNum, so page 2 requests
    /// friends 6 to 8.
    /// </summary>
    int _startIndex;
    FriendData[] _friendsData;
    bool _lastPage;

    public IEnumerator GetFriends(int index)
    {
        LoadingPopup loader = LoadingPopup.Create(Localization.GetMessage("VkInvitePopup.LoadingFriends"), 0.5f, 1f);
        // The cast throws if the player's register type maps to a provider other than
        // VKRegisterProvider.
        provider = (VKRegisterProvider)RegisterProvider.GetRegisterProvider(BravelandOnline.Core.Player.current.cache.registerType);
        var op = provider.GetFriendsFromIndex(index * SlotsNum, SlotsNum);
        while(!op.IsCompleted)
        {
            yield return null;
        }

        // The loader closes whatever the result; on failure the current slots are kept.
        loader.Close();
        if(!op.IsSuccessful)
        {
            yield break;
        }

        _friendsData = op.data;
        SetSlots();
    }

    void ClearSlots()
    {
        foreach(var slot in _slots)
        {
            Destroy(slot.gameObject);
        }

        _slots.Clear();
    }

    void SetSlots()
    {
        ClearSlots();
        // taskContainers needs at least as many entries as a page returns, which is up to
        // SlotsNum.
        for(int i = 0; i < _friendsData.Length; ++i)
        {
            VkInvitePopupSlot slot = Instantiate(slotPrototype);
            slot.gameObject.SetActive(true);
            slot.transform.AttachTo(taskContainers[i], Vector3.zero);
            slot.opacityController.opacityController = opacityController;
            slot.Configure(_friendsData[i]);
            slot.Invite = OnInvitePressed;
            slot.applyButton.IsEnabled =  true;
            _slots.Add(slot);
        }

        // A short page means there are no more friends; a full page can still be the last one, and
        // the _lastPage flag set by an empty fetch covers that case.
        if(_friendsData.Length < SlotsNum || _lastPage)
        {  
            downButton.IsEnabled = false;
        }
        else
        {
            downButton.IsEnabled = true;
        }

        if(_startIndex <= 0)
        {
            upButton.IsEnabled = false;
        }
        else
        {
            upButton.IsEnabled = true;
        }

        // For example, page 1 is full, the player taps down, and page 2 comes back empty. Its
        // slots are cleared, the popup steps back to page 1 and refetches with _lastPage true.
        // That later SetSlots disables the down button before resetting the flag to false.
        if(_friendsData.Length == 0 && _startIndex > 0)
        {
            --_startIndex;
            StartCoroutine(GetFriends(_startIndex));
            _lastPage = true;
        }
        else
        {
            _lastPage = false;
        }
    }

    protected override void OnPreConfigure()
    {
        // ClearSlots iterates this list, so it must exist before the first SetSlots.
        _slots = new List<VkInvitePopupSlot>();
    }
    protected override void OnConfigure()
    {
        _startIndex = 0;
        okButton.Tap = CloseHandler;
        upButton.Tap = OnScrollTap;
        downButton.Tap = OnScrollTap;
        StartCoroutine(GetFriends(_startIndex));
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    void OnScrollTap(PPButtonBase button)
    {
        // A step of Index 1 is refused while _lastPage is set.
        if(button.Index == 1 && _lastPage)
        {
            return;
        }

        _startIndex += button.Index;
        StartCoroutine(GetFriends(_startIndex));
    }

    void OnInvitePressed(FriendData data)
    {
        // Ignored until the first GetFriends has looked up the provider.
        if(provider != null)
        {
            provider.InviteFriend(data.id, data.invName);
        }
    }
}
