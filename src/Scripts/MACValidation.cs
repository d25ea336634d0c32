/*
 * Quits the application at start unless one of the machine's network interface hardware addresses
 * matches a fixed list. Start collects the addresses and the list, then compares them without
 * regard to case.
 */
using System.Collections.Generic;
using System.Net.NetworkInformation;
using UnityEngine;
using UnityEngine.UI;

public class MACValidation : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        List<string> found_macs = GetNetworkInterfaces();
        List<string> mac_white_list = GetWhiteList();

        // A false result covers both no match and an exception during comparison.
        if(!AreMacsInWhiteList(found_macs, mac_white_list))
        {
            Application.Quit();
        }
    }


    // Checks of any of the mac address are in the white list of approved MACS.
    private bool AreMacsInWhiteList(List<string> foundMacs, List<string> macWhiteList)
    {
        try
        {
            foreach (string foundMac in foundMacs)
            {
                foreach (string whiteListMac in macWhiteList)
                {
                    // Lower-casing both sides makes 0a1b and 0A1B equal.
                    if (foundMac.ToLower() == whiteListMac.ToLower())
                    {
                        return true;
                    }
                }
            }
        }
        catch
        {
            return false;
        }

        return false;
    }


    // Gets the mac addresses of all the available network interfaces
    private List<string> GetNetworkInterfaces()
    {
        NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();
        List<string> macs = new List<string>();

        // Any exception ends collection early and the addresses gathered so far are still
        // returned, so a failure can leave the list empty and lead Start to quit.
        try
        {
            foreach (NetworkInterface adapter in nics)
            {
                PhysicalAddress address = adapter.GetPhysicalAddress();
                byte[] bytes = address.GetAddressBytes();
                string mac = null;

                for (int i = 0; i < bytes.Length; i++)
                {
                    // Each byte becomes two uppercase hex digits with no separator, so bytes 0x0A
                    // and 0x1B give 0A1B.
                    mac = mac + string.Format("{0}", bytes[i].ToString("X2"));
                    if (i != bytes.Length - 1)
                    {
                        mac = mac + "";
                    }
                }

                // Interfaces with no address bytes leave mac null and are skipped.
                if (mac != null && !mac.Equals(string.Empty))
                {
                    macs.Add(mac);
                }
            }
        }
        catch { }
        return macs;
    }

    private List<string> GetWhiteList()
    {
        List<string> macs = new List<string>();

        macs.Add("020000000001");
        macs.Add("020000000002");

        return macs;
    }

}
