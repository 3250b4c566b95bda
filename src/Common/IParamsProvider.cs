using System.Collections.Generic;

namespace Common
{
    /// <summary>
    /// Named parameters that can be listed, shown, validated and updated as text.
    /// </summary>
    public interface IParamsProvider
    {
        string ComponentName { get; }
        int ParamsCount();
        string ParamName(int i);
        ICollection<string> ParamValues(int i);
        string ToString(int i);
        CfgUpdateFlags UpdateParam(int i, string str);
        bool ValidateParam(int i, string str, out string message);
        IParamsProvider Clone();
    }

    /// <summary>
    /// A production order.
    /// </summary>
    public interface IOrderInfo
    {
        string POName { get; set; }
        string Workflow { get; set; }
        string TestProcedure { get; set; }
        int PiecesCount { get; set; }
    }
}
