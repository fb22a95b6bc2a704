using Consortium.Client.Core;

[assembly: ConsortiumServiceProvider(Priority = 40)]
[assembly: ConsortiumViewModelProvider]
