// Stand-in for the PlayFab Unity SDK's client request/result models (PlayFab.ClientModels): the fields the scripts use.
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
    public class LoginWithAndroidDeviceIDRequest { public string AndroidDeviceId; public bool? CreateAccount; }
    public class LoginResult { public string PlayFabId; }

    public class GetUserInventoryRequest { }
    public class GetUserInventoryResult { public Dictionary<string, int> VirtualCurrency; }

    public class ExecuteCloudScriptRequest { public string FunctionName; public object FunctionParameter; public bool? GeneratePlayStreamEvent; }
    /// <summary>
    /// Only Error is carried here; the SDK's result also holds the function's return value in
    /// FunctionResult and its log lines in Logs.
    /// </summary>
    public class ExecuteCloudScriptResult { public ScriptExecutionError Error; }
    public class LogStatement { public string Level; public string Message; }
    public class ScriptExecutionError { public string Error; public string Message; public string StackTrace; }

    public class GetUserDataRequest { public string PlayFabId; public List<string> Keys; }
    public class GetUserDataResult { public Dictionary<string, UserDataRecord> Data; }
    public class UserDataRecord { public string Value; }
    public class UpdateUserDataRequest { public Dictionary<string, string> Data; }
    public class UpdateUserDataResult { }

    public class GetTitleDataRequest { }
    public class GetTitleDataResult { public Dictionary<string, string> Data; }

    public class GetPlayerStatisticsRequest { }
    public class GetPlayerStatisticsResult { public List<StatisticValue> Statistics; }
    public class StatisticValue { public string StatisticName; public int Value; }
}
