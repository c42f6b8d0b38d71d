/*
 * Runs in-app purchases and shows or hides the buttons for buying. ui_do_iap shows the mainbar
 * loading object, starts a purchase through MyAdAndPayTool using the PayId at the given index, and
 * hides the object again on success or failure. On success, iab_com maps the product id back to
 * its index and calls finish_iab on the mainbar field. Three one-time products save flags in
 * PlayerPrefs, and refresh_iab_button reads these flags at Start and after each purchase.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using UnityScript.Lang;


[System.Serializable]
public class iab_con : MonoBehaviour
{
	public GameObject iab_button;
	public string[] iab_id;
    public string product_key;
	public mainbar mainbar;
	public UnityScript.Lang.Array paid_iab;
    public GameObject button_one_2499;
    public GameObject button_one_9999;
    public GameObject button_one_19999;
	public bool iapisready;
	
	
	public virtual void Start()
	{
		// Buttons are set from the saved flags before paid_iab exists; refresh_iab_button does not
		// use paid_iab.
		refresh_iab_button();
		paid_iab = new UnityScript.Lang.Array();
	}
	
	public virtual void ui_do_iap(int id)
	{
		mainbar mb = FindObjectOfType(typeof(mainbar)) as mainbar;
		if (mb)
		{
			mb.LoadDateObj.SetActive(true);
		}
		// On success iab_com gets iab_id[id], not the callback string, so PayId and iab_id must
		// share indexing and id must be valid for both.
		MyAdAndPayTool.Purchase(MyAdAndPayTool.PayId[id], (string str) =>
		{
			iab_com(iab_id[id]);
			if (mb)
			{
				mb.LoadDateObj.SetActive(false);
			}
		}, (string str)=>{
			if (mb)
			{
				mb.LoadDateObj.SetActive(false);
			}
		});
		print("buy:" + iab_id[id]);
	}
	
	public virtual void iab_buy( string id_in)
	{
	}
	
	public virtual void iab_ready( int isready )
	{
		// Any value other than 1 hides the button, and iapisready keeps its old value.
		if( isready==1)
		{
			iab_button.SetActive(true);
			iapisready = true;
		}
		else
		{
			can_not_pay();
		}
	}

	public virtual void iab_paid_list_com( System.Collections.ArrayList list )
	{
		System.Collections.IEnumerator item__enumerator = UnityRuntimeServices.GetEnumerator(list);
		while (item__enumerator.MoveNext())
		{
			object item = item__enumerator.Current;
			// Entries add up across calls, stored as strings.
			paid_iab.Add(item.ToString());
			UnityRuntimeServices.Update(item__enumerator, item);
		}
	}

	public virtual void iab_paid_list_failed()
	{
	}

	
	public virtual void can_not_pay()
	{
		iab_button.SetActive(false);
	}
	
	public virtual void iab_com( string id  )
	{
		// An id that matches no entry still sets didiap and refreshes the buttons.
		if(id==iab_id[0])
		{
			this.mainbar.finish_iab(0);
		}
		
		else if(id==iab_id[1])
		{
			this.mainbar.finish_iab(1);
		}
		
		else if(id==iab_id[2])
		{
			this.mainbar.finish_iab(2);
		}
		
		else if(id==iab_id[3])
		{
			this.mainbar.finish_iab(3);
		}
		else if(id==iab_id[4])
		{
			this.mainbar.finish_iab(4);
		}
		else if(id==iab_id[5])
		{
			this.mainbar.finish_iab(5);
		}
        else if (id == iab_id[6])
        {
            this.mainbar.finish_iab(6);
            PlayerPrefs.SetInt("one_2499", 1);
        }
        else if (id == iab_id[7])
        {
            this.mainbar.finish_iab(7);
            PlayerPrefs.SetInt("one_9999", 1);
        }
        else if (id == iab_id[8])
        {
            this.mainbar.finish_iab(8);
            PlayerPrefs.SetInt("one_19999", 1);
        }
		PlayerPrefs.SetInt("didiap",1);
        refresh_iab_button();
    }

    public virtual void refresh_iab_button()
    {
        if (PlayerPrefs.GetInt("one_2499") == 1)
        {
            button_one_2499.SetActive(false);
        }
        else
        {
            button_one_2499.SetActive(true);
        }
        if (PlayerPrefs.GetInt("one_9999") == 1)
        {
            button_one_9999.SetActive(false);
        }
        else
        {
            button_one_9999.SetActive(true);
        }
        // PlayerPrefs.GetInt gives 0 for missing keys, so a fresh install hides this button. With
        // flags 2499=1, 9999=1 and 19999=0 it shows; with 1, 0, 0 it stays hidden.
        if (PlayerPrefs.GetInt("one_19999") == 1)
        {
            button_one_19999.SetActive(false);
        }
        else if (PlayerPrefs.GetInt("one_2499") == 1 && PlayerPrefs.GetInt("one_9999") == 1)
        {
            button_one_19999.SetActive(true);
        }
        else
        {
            button_one_19999.SetActive(false);
        }
    }


	public virtual void Main()
	{
	}
}
