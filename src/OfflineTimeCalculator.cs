using System;
using UnityEngine;

/// <summary>
/// Works out how long the player was away, using network time rather than the device clock.
/// </summary>
public static class OfflineTimeCalculator {
    //Zwraca różnicę od daty wyjścia z gry z aktualna data z internetu
    public static TimeSpan GetOfflineTime() {
        //Czas internetu
        DateTime internetTime = NetworkTime.GetNetworkTime(true);

        //Sprawdza czy system ma połączenie z internetem
        bool connected = internetTime != default(DateTime);
        if (!connected) {
            return TimeSpan.Zero;
        }

        DateTime exitTime = GM.instance.lastOnlineDateTime;
        // The stored exit time is cleared and saved before returning. This way the same offline
        // span is counted once only, even if the difference is not used.
        GM.instance.lastOnlineDateTime = default(DateTime);

        SaveLoad.instance.SaveGameLocally(false);

        //Sprawdzanie czy data z wyjścia jest pustą wartością
        if (exitTime == default(DateTime)) {
            return TimeSpan.Zero;
        }

        //Zwraca różnicę czasu
        return internetTime - exitTime;
    }
}
