using Consortium.Client.Core;

[assembly: ConsortiumViewProvider]
[assembly: ConsortiumSetupProvider(Priority = 300)]
