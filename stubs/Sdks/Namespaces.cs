// Stand-in for the SDKs that src only imports (Spine, Ricimi, Candlelight, ModelBinding, ReadingPen, EnglishTrainer): empty namespaces, compiled into src/Game.csproj since an assembly carries no empty namespace.
namespace Spine.Unity { }
namespace Ricimi { }
namespace Candlelight { }
namespace Candlelight.UI { }
namespace ModelBinding { }
namespace ReadingPen.Utilities { }
namespace EnglishTrainer { }
