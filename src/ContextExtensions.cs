/*
 * Builds new Context.CriteriaPredicate delegates from existing ones for not, and, and or. The
 * results call the originals every time they run, and And and Or short-circuit, so the second
 * predicate may never be called.
 */
using Engine;

public static class ContextExtensions
{
    public static Context.CriteriaPredicate Negate(this Context.CriteriaPredicate predicate)
    {
		return new Context.CriteriaPredicate(() => { return !predicate(); });
    }

    public static Context.CriteriaPredicate And(this Context.CriteriaPredicate thisPredicate, Context.CriteriaPredicate otherPredicate)
    {
        return new Context.CriteriaPredicate(() => { return thisPredicate() && otherPredicate(); });
    }

    public static Context.CriteriaPredicate Or(this Context.CriteriaPredicate thisPredicate, Context.CriteriaPredicate otherPredicate)
    {
        return new Context.CriteriaPredicate(() => { return thisPredicate() || otherPredicate(); });
    }

}
