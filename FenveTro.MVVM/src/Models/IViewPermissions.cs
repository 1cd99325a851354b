/*
 * Eight flags, a See and a Watch pair for each of the Exp, Subs, Military and Trial groups, with
 * no Admin pair.
 */
namespace FenveTro.MVVM.Models;

public interface IViewPermissions
{
    public bool ExpCanSee { get; set; }
    public bool ExpCanWatch { get; set; }
    public bool SubsCanSee { get; set; }
    public bool SubsCanWatch { get; set; }
    public bool MilitaryCanSee { get; set; }
    public bool MilitaryCanWatch { get; set; }
    public bool TrialCanSee { get; set; }
    public bool TrialCanWatch { get; set; }
}
