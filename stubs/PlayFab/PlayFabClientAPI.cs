// Stand-in for the PlayFab Unity SDK (game server and sign-in): plain stand-in, accounts kept in a local file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using PlayFab.ClientModels;
using UnityEngine;

namespace PlayFab
{
    /// <summary>
    /// TitleId is never read by this stub; the real SDK needs it set before any call.
    /// </summary>
    public static class PlayFabSettings { public static string TitleId; }

    public enum PlayFabErrorCode
    {
        ServiceUnavailable, NotAuthenticated, AccountNotFound, InvalidParams, CloudScriptNotFound, JavascriptException,
        CloudScriptFunctionArgumentSizeExceeded, CloudScriptAPIRequestCountExceeded, CloudScriptAPIRequestError, CloudScriptHTTPRequestError
    }

    public class PlayFabError
    {
        public PlayFabErrorCode Error;
        public string ErrorMessage;
        internal string Api;
        public string GenerateErrorReport() => Api + ": " + ErrorMessage;
    }

    class PlayFabException : Exception
    {
        public readonly PlayFabErrorCode Code;
        public PlayFabException(PlayFabErrorCode code, string message) : base(message) { Code = code; }
    }

    // One account of the file: playfab-accounts.json = { "<device id>": Account, ... }
    class Account
    {
        public string PlayFabId;
        public Dictionary<string, int> VirtualCurrency = new();
        public Dictionary<string, string> Data = new();
        public Dictionary<string, int> Statistics = new();
    }

    public static class PlayFabClientAPI
    {
        // The title's configuration: initial deposit of each virtual currency and the title data.
        static readonly Dictionary<string, int> InitialCurrency = new() { ["GC"] = 500, ["GE"] = 70 };
        static readonly Dictionary<string, string> TitleData = new()
        {
            ["GlobalConfig"] = """{"PremiumCardsQuantity":3,"PremiumMinCards":1,"PremiumMaxCards":4,"PremiumCardsGemsValue":20,"TimerCardsQuantity":3,"TimerMinCards":1,"TimerMaxCards":4,"TimerCards":24,"AdsCardsQuantity":3,"AdsMinCards":1,"AdsMaxCards":4,"DailySpins":2}"""
        };
        static readonly JsonSerializerOptions Json = new() { IncludeFields = true, WriteIndented = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        static string signedIn;

        static string FilePath => Path.Combine(Application.persistentDataPath, "playfab-accounts.json");

        /// <summary>
        /// Each call reads and rewrites a local accounts file on a later frame instead of sending
        /// an HTTP request, and setting PLAYFAB_OFFLINE to 1 makes every call fail with
        /// ServiceUnavailable.
        /// </summary>
        static void Call<T>(string api, Func<Dictionary<string, Account>, T> work, Action<T> ok, Action<PlayFabError> fail)
        {
            Host.Later(0, () =>
            {
                T result;
                try
                {
                    if (Environment.GetEnvironmentVariable("PLAYFAB_OFFLINE") == "1")
                        throw new PlayFabException(PlayFabErrorCode.ServiceUnavailable, "Cannot connect to the PlayFab server");
                    var accounts = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, Account>>(File.ReadAllText(FilePath), Json) : new();
                    result = work(accounts);
                    File.WriteAllText(FilePath, JsonSerializer.Serialize(accounts, Json));
                }
                catch (PlayFabException e)
                {
                    Console.WriteLine("[playfab] " + api + " failed: " + e.Message);
                    fail?.Invoke(new PlayFabError { Api = "/Client/" + api, Error = e.Code, ErrorMessage = e.Message });
                    return;
                }
                Console.WriteLine("[playfab] " + api + " ok");
                ok?.Invoke(result);
            });
        }

        static Account Me(Dictionary<string, Account> accounts) =>
            signedIn != null && accounts.TryGetValue(signedIn, out var a) ? a : throw new PlayFabException(PlayFabErrorCode.NotAuthenticated, "Must be logged in to call this method");

        public static void LoginWithAndroidDeviceID(LoginWithAndroidDeviceIDRequest r, Action<LoginResult> ok, Action<PlayFabError> fail) =>
            Call("LoginWithAndroidDeviceID", s =>
            {
                if (!s.TryGetValue(r.AndroidDeviceId, out var a))
                {
                    if (r.CreateAccount != true) throw new PlayFabException(PlayFabErrorCode.AccountNotFound, "User not found");
                    s[r.AndroidDeviceId] = a = new Account { PlayFabId = Guid.NewGuid().ToString("N")[..16].ToUpperInvariant(), VirtualCurrency = new(InitialCurrency) };
                }
                signedIn = r.AndroidDeviceId;
                return new LoginResult { PlayFabId = a.PlayFabId };
            }, ok, fail);

        public static void GetUserInventory(GetUserInventoryRequest r, Action<GetUserInventoryResult> ok, Action<PlayFabError> fail) =>
            Call("GetUserInventory", s => new GetUserInventoryResult { VirtualCurrency = new(Me(s).VirtualCurrency) }, ok, fail);

        // The title's cloud script: AddVirtualCurrency / SubtractVirtualCurrency with { name: currency code, value }.
        public static void ExecuteCloudScript(ExecuteCloudScriptRequest r, Action<ExecuteCloudScriptResult> ok, Action<PlayFabError> fail) =>
            Call("ExecuteCloudScript", s =>
            {
                // A failing function goes to the fail callback here; real PlayFab reports a script
                // error in the result's Error through the success callback.
                var me = Me(s);
                int sign = r.FunctionName switch
                {
                    "AddVirtualCurrency" => 1,
                    "SubtractVirtualCurrency" => -1,
                    _ => throw new PlayFabException(PlayFabErrorCode.CloudScriptNotFound, "No function named " + r.FunctionName + " was found to execute")
                };
                var p = JsonSerializer.SerializeToElement(r.FunctionParameter);
                string code = p.GetProperty("name").GetString();
                if (!me.VirtualCurrency.ContainsKey(code))
                    throw new PlayFabException(PlayFabErrorCode.JavascriptException, "Unknown virtual currency '" + code + "'");
                me.VirtualCurrency[code] += sign * p.GetProperty("value").GetInt32();
                return new ExecuteCloudScriptResult();
            }, ok, fail);

        public static void GetUserData(GetUserDataRequest r, Action<GetUserDataResult> ok, Action<PlayFabError> fail) =>
            Call("GetUserData", s =>
            {
                var who = Me(s);
                if (!string.IsNullOrEmpty(r.PlayFabId))
                    who = s.Values.FirstOrDefault(a => a.PlayFabId == r.PlayFabId) ?? throw new PlayFabException(PlayFabErrorCode.AccountNotFound, "User not found");
                return new GetUserDataResult
                {
                    Data = who.Data.Where(d => r.Keys == null || r.Keys.Contains(d.Key)).ToDictionary(d => d.Key, d => new UserDataRecord { Value = d.Value })
                };
            }, ok, fail);

        public static void UpdateUserData(UpdateUserDataRequest r, Action<UpdateUserDataResult> ok, Action<PlayFabError> fail) =>
            Call("UpdateUserData", s =>
            {
                var me = Me(s);
                foreach (var d in r.Data) me.Data[d.Key] = d.Value;
                return new UpdateUserDataResult();
            }, ok, fail);

        /// <summary>
        /// The request's Keys are ignored, so all title data comes back; the real call returns only
        /// the listed keys when Keys is given.
        /// </summary>
        public static void GetTitleData(GetTitleDataRequest r, Action<GetTitleDataResult> ok, Action<PlayFabError> fail) =>
            Call("GetTitleData", s => { Me(s); return new GetTitleDataResult { Data = new(TitleData) }; }, ok, fail);

        /// <summary>
        /// StatisticNames in the request are ignored here; real PlayFab can limit the result to the
        /// named statistics.
        /// </summary>
        public static void GetPlayerStatistics(GetPlayerStatisticsRequest r, Action<GetPlayerStatisticsResult> ok, Action<PlayFabError> fail) =>
            Call("GetPlayerStatistics", s => new GetPlayerStatisticsResult
            {
                Statistics = Me(s).Statistics.Select(x => new StatisticValue { StatisticName = x.Key, Value = x.Value }).ToList()
            }, ok, fail);
    }
}
