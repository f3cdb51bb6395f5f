/*
 * Shows and hides popup objects looked up by POPUP_KIND in an inspector-built dictionary, and
 * keeps popupList in the order the popups were opened. PreInit must run before any popup is used:
 * it registers the instance, hides every popup and runs each IPopup's one-time setup. OnPopup
 * activates the object, calls Init and appends the kind; OffPopup deactivates it, calls Release
 * and removes the kind. The int overloads cast to POPUP_KIND and do the same.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PopupDictoinary : SerializableDictionary<POPUP_KIND, GameObject> {}

public class PopupManager : MonoBehaviour {

	public PopupDictoinary popupDic;

    public static PopupManager instance;

    public List<POPUP_KIND> popupList;

    public void PreInit()
    {
        instance = this;

        // The loop casts 0 to Count-1 to POPUP_KIND, so every kind in that run must be a key of
        // popupDic.
        for( int i = 0; i < popupDic.Count; i++ )
        {
            popupDic[(POPUP_KIND)i].SetActive( false );

            if( popupDic[(POPUP_KIND)i].GetComponent<IPopup>() != null )
            {
                popupDic[(POPUP_KIND)i].GetComponent<IPopup>().PreInit();
            }
        }
    }

    public void OnPopup( POPUP_KIND kind )
    {
        popupDic[ kind ].gameObject.SetActive( true );

        if( popupDic[ kind ].GetComponent<IPopup>() != null )
        {
            popupDic[ kind ].GetComponent<IPopup>().Init();
        }
        
        // Nothing stops a duplicate: opening an open kind runs Init again and adds a second entry,
        // and one OffPopup removes only the first of them.
        popupList.Add( kind );
    }

    public void OffPopup( POPUP_KIND kind )
    {
        // Closing a kind that isn't in popupList does nothing, so Release runs at most once per
        // entry.
        if(!popupList.Contains( kind ))
        {
            return;
        }
    
        popupDic[ kind ].gameObject.SetActive( false );

        if( popupDic[ kind ].GetComponent<IPopup>() != null )
        {
            popupDic[ kind ].GetComponent<IPopup>().Release();
        }

        popupList.Remove( kind );
    }

    public void OnPopup( int kind)
    {
        popupDic[ (POPUP_KIND) kind ].gameObject.SetActive( true );

        if ( popupDic[ (POPUP_KIND) kind ].GetComponent<IPopup>() != null )
        {
            popupDic[ (POPUP_KIND) kind ].GetComponent<IPopup>().Init();
        }
        
        popupList.Add( (POPUP_KIND) kind );
    }

    public void OffPopup( int kind )
    {
        if(!popupList.Contains( (POPUP_KIND)kind ))
        {
            return;
        }
    
        popupDic[ (POPUP_KIND)kind ].gameObject.SetActive( false );

        if( popupDic[ (POPUP_KIND)kind ].GetComponent<IPopup>() != null )
        {
            popupDic[ (POPUP_KIND)kind ].GetComponent<IPopup>().Release();
        }

        popupList.Remove( (POPUP_KIND)kind );
    }
    public void OnPressedBackKey()
    {
        // Closes the latest-opened popup, the one on top, and throws when none is open.
        OffPopup(popupList[popupList.Count - 1]);
    }
}
