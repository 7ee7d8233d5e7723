MCS = mcs -sdk:4.8 -r:System.Windows.Forms

all: bin/GoogleSearchCollector.dll bin/mono-webkit.dll bin/example.exe

bin/GoogleSearchCollector.dll: src/GoogleSearchCollector/*.cs
	mkdir -p bin
	$(MCS) -t:library -out:$@ $^

bin/mono-webkit.dll: stubs/MonoWebKit.cs
	$(MCS) -t:library -r:Mono.WebBrowser -r:System.Web -out:$@ $^

bin/example.exe: example/Example.cs bin/GoogleSearchCollector.dll
	$(MCS) -r:bin/GoogleSearchCollector.dll -out:$@ $<

check: all
	seq -f http://a.test/%g/twenty 20 > bin/urls.txt
	for q in twenty 1 nothing; do MONO_BROWSER_ENGINE=webkit GOOGLE_CORPUS=bin/urls.txt timeout 60 xvfb-run -a mono bin/example.exe "$$q" || exit; done > bin/out
	(echo About 20 results; cat bin/urls.txt; echo "Collect Complete:http://www.google.com/search?q=twenty&start=30"; echo About 11 results; grep /1 bin/urls.txt) > bin/expected
	grep -v '^Load\|^Collect :' bin/out | diff bin/expected -
