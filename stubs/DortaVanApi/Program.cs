// Stands in for the ride service's backend and Google's web APIs: entry point (see DortaVanApiServer).
DortaVanApiServer.Build(args).Run();
