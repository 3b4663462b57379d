/*
 * Raises UGSInitComplete with true on the first Update, only once thanks to dispatched; Start does
 * no work.
 */
using UnityEngine;
using UnityEngine.Events;

public class UGSInit : MonoBehaviour
{
    public event UnityAction<bool> UGSInitComplete;
    private bool dispatched = false;

    public async void Start()
    {
    }

    private void Update()
    {
        if (!dispatched)
        {
            dispatched = true;
            UGSInitComplete?.Invoke(true);
        }
    }
}
