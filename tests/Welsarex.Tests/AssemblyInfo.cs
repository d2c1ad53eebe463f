using Xunit;

// The parts keep static state (LangManager, Msg_Helper, Utils' names, Properties).
[assembly: CollectionBehavior(DisableTestParallelization = true)]
