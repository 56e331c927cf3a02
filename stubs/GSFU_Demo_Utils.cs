// Stand-in for GSFU_Demo_Utils, the outside asset that uploads a score to an online spreadsheet, a
// server that can't be had here: it appends the row (card number, score, time) to a local sheet
// file in Application.persistentDataPath and logs it.
using System;
using System.IO;
using UnityEngine;

public static class GSFU_Demo_Utils
{
    public const string SheetFileName = "sheet.csv";

    public static void SendScoreToCloud(string cardNumber, int score)
    {
        string row = cardNumber + "," + score + "," + DateTime.Now.ToString("s");
        File.AppendAllText(Path.Combine(Application.persistentDataPath, SheetFileName), row + "\n");
        Debug.Log("Sheet row added: " + row);
    }
}
