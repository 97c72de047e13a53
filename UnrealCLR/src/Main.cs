/*
 * Forwards world lifecycle events to every registered script in parallel. Routes the start, stop
 * and send-validation commands to the first registered script, which is the licence validation
 * script.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using UnrealEngine.Framework;
using UnrealEngine.Runtime;

namespace UnrealCLR;

public interface IScript
{
    void OnBeginPlay();
    void OnTick(float deltaTime);
    void OnEndPlay();
}
public static class Main
{
    /// <summary>
    /// The order of this list matters, because the execute methods below always take its first
    /// entry.
    /// </summary>
    private static List<IScript> scripts = new List<IScript>() { new LicenceValidation()};

	public static void OnWorldPostBegin() => Parallel.ForEach(scripts, script => script.OnBeginPlay());
	public static void OnWorldPrePhysicsTick(float deltaTime) => Parallel.ForEach(scripts, script => script.OnTick(deltaTime));
	public static void OnWorldEnd() => Parallel.ForEach(scripts, script => script.OnEndPlay());

	public static void OnExecuteStart()
	{
        // The as cast yields null if the first entry is some other script type.
        var licenceValidation = scripts.First() as LicenceValidation;
        licenceValidation.OnExecuteStart();
    }
    public static void OnExecuteStop()
    {
        var licenceValidation = scripts.First() as LicenceValidation;
        licenceValidation.OnExecuteStop();
    }
    public static void OnExecuteSendValidationData()
    {
        var licenceValidation = scripts.First() as LicenceValidation;
        licenceValidation.OnExecuteSendValidationData();
    }
}
