/*
 * Starts the Odnoklassniki SDK when the component starts. It exposes two requests to it: reading
 * the app's install source, which is cached in is_ok, and starting a user login through OK.Auth.
 */
using UnityEngine;
using Odnoklassniki;

public class OKController : MonoBehaviour
{
    #region Monobehaviour functions

    private void Start()
    {
        OK.Init(delegate(bool success)
        {
            if(success)
            {
                
            }
        });
    }

    private void Update()
    {
        
    }

    #endregion

    // Set by the SDK's callback, which may answer after IsOKMarket returns; a later call reports it.
    private string is_ok = null;

    public string IsOKMarket()
    {
        OK.GetInstallSource(delegate (string response){
            // A null response leaves the previously cached value in place.
            if(response != null)
            {
                is_ok = response;
            }
        });
        return is_ok;
    }

    public void OKLogin()
    {
        OK.Auth(delegate (bool success)
        {
            if(success)
            {

            }
        });
    }

}
