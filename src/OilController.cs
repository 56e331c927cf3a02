/*
 * When something enters the trigger while the check pop-up is showing, hides that pop-up and shows
 * the fuel pop-up with its audio and animation, then hides it after two seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class OilController : MonoBehaviour
{
    public GameObject oilPopUp;
    public GameObject oilPopUpCheck;

    private void OnTriggerEnter(Collider other)
    {
        print("Handle Trigger");
        print(other.gameObject.transform.parent.name);
        // Deactivating the check pop-up here means that later entries do nothing until it is shown
        // again.
        if(oilPopUpCheck.activeSelf)
        {
            oilPopUpCheck.GetComponent<SinglePlayAudio>().enabled = false;
            oilPopUpCheck.GetComponent<Animator>().enabled = false;
            oilPopUpCheck.SetActive(false);
            ShowPopUpFuel(true);
            StartCoroutine(waitShowOilPopUp());
        }
    }

    IEnumerator waitShowOilPopUp()
    {
        yield return new WaitForSeconds(2);
        ShowPopUpFuel(false);
    }


    void ShowPopUpFuel(bool value)
    {
        oilPopUp.GetComponent<SinglePlayAudio>().enabled = value;
        oilPopUp.GetComponent<Animator>().enabled = value;
        oilPopUp.SetActive(value);
        StartCoroutine(waitShowOil());
    }

    IEnumerator waitShowOil()
    {
        yield return new WaitForSeconds(2);
        oilPopUp.GetComponent<SinglePlayAudio>().enabled = false;
        oilPopUp.GetComponent<Animator>().enabled = false;
        oilPopUp.SetActive(false);
    }
}
