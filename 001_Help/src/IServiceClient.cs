/*
 * Client contract: set the OnRevCmd callback for received commands, then call StartClient.
 */
using System;

public interface IServiceClient
{
    Action<string> OnRevCmd { set; }
    void StartClient();
}
