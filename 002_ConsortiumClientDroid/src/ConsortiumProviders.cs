using Consortium.Client.Core;

[assembly: ConsortiumServiceProvider(Priority = 200)]
[assembly: ConsortiumViewProvider]
