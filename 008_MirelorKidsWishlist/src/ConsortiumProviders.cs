using Consortium.Client.Core;

[assembly: ConsortiumServiceProvider(Priority = 500)]
[assembly: ConsortiumViewProvider]
